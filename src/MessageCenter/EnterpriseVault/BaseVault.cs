/*
 * Base for vaults whose DownloadMessage does nothing unless a subclass overrides it.
 */
using System;
using Redemption;

namespace MessageCenter.EnterpriseVault
{
    public abstract class BaseVault : IVault
	{
        public virtual void DownloadMessage(RDOMail _mail, String tempfile)
        {
            
        }
    }
}
