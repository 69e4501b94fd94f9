/*
 * Loads the content-management vault from MessageCenter.EnterpriseVault.KVS.dll in the add-in
 * folder by reflection and forwards each download to it. Loading happens in the constructor, so a
 * missing assembly or type throws there. VaultManager catches that and falls back to HTTP.
 */
using System;
using System.IO;
using System.Reflection;
using Redemption;

namespace MessageCenter.EnterpriseVault
{
	public class EVContentManagementVault : IVault
	{
        private IVault _Impl;

        public EVContentManagementVault()
        {
			// MessageCenter.EnterpriseVault.KVS.EVContentManagementVaultAPI
            string evContentVaultFile = System.IO.Path.Combine(MessageCenter.Utils.Folders.AddinPath, "MessageCenter.EnterpriseVault.KVS.dll");
			Assembly KVSassembly = Assembly.LoadFrom(evContentVaultFile);
			Type KVSType = KVSassembly.GetType("MessageCenter.EnterpriseVault.KVS.EVContentManagementVaultAPI");
			object KVSObj = Activator.CreateInstance(KVSType);
			// If the loaded type does not implement IVault, _Impl is null and DownloadMessage
			// throws, which VaultManager handles like any API failure.
			_Impl = KVSObj as IVault;
        }

		public void DownloadMessage(RDOMail _mail, String tempfile)
		{
            _Impl.DownloadMessage(_mail, tempfile);
		}
	}
}
