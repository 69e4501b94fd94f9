// Stand-in for the Enterprise Vault content management API (not to be had here): reads the same store as
// the server stand-in, <store>/<ArchiveId>/<SavesetId>.msg, in the folder that EV_STORE names.
using System;
using System.IO;

namespace EnterpriseVault.ContentManagement
{
    public class ArchivedItem
    {
        private readonly string _archiveId;
        private readonly string _savesetId;

        public ArchivedItem(string archiveId, string savesetId)
        {
            _archiveId = archiveId;
            _savesetId = savesetId;
        }

        /// <summary>
        /// Writes the item's original message to file; throws when EV_STORE is unset or the item is missing.
        /// </summary>
        public void ExportTo(string file)
        {
            string store = Environment.GetEnvironmentVariable("EV_STORE");
            if (String.IsNullOrEmpty(store))
            {
                throw new InvalidOperationException("EV_STORE names no vault store");
            }
            File.Copy(Path.Combine(store, _archiveId, _savesetId + ".msg"), file, true);
        }
    }
}
