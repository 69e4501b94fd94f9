using System;
using EnterpriseVault.ContentManagement;
using Redemption;

namespace MessageCenter.EnterpriseVault.KVS
{
    /// <summary>
    /// API route: the Enterprise Vault content management API writes the archived item to the temp file.
    /// </summary>
    public class EVContentManagementVaultAPI : BaseVault
    {
        // DASL Names for Archive ID and Saveset ID, as in VaultNET
        const String archiveID_DASL = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Archive ID";
        const String savesetID_DASL = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Saveset ID";

        public override void DownloadMessage(RDOMail _mail, string tempfile)
        {
            ArchivedItem item = new ArchivedItem((String)_mail.get_Fields(archiveID_DASL), (String)_mail.get_Fields(savesetID_DASL));
            item.ExportTo(tempfile);
        }
    }
}
