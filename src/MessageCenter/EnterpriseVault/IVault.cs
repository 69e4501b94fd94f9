/*
 * Contract each vault implements: write the archived mail into tempfile.
 */
using Redemption;

namespace MessageCenter.EnterpriseVault
{
    public interface IVault
    {
        void DownloadMessage(RDOMail mail, string tempfile);
    }
}
