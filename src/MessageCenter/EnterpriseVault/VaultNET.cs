/*
 * Fetches an archived message over HTTP from the vault server's download.asp page into a given
 * file. The address is built from the settings VaultManager keeps plus the archive and saveset IDs
 * read from the shortcut's named MAPI properties. When no server is set, the credentials dialog is
 * shown first, and cancelling it aborts the message with CancelExportMessageException. Credentials
 * come from the same settings, and a process-wide certificate callback accepts only certificates
 * with no policy errors.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using MessageCenter.Utils;
using Redemption;

namespace MessageCenter.EnterpriseVault
{
    internal partial class VaultNET : BaseVault
    {
        // DASL Names for Archive ID
        const String archiveID_DASL = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Archive ID";
        // DASL Names for Saveset ID
        const String savesetID_DASL = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Saveset ID";

        /// <summary>
        /// Shared by all calls and overwritten by each GetVaultUrl. It also prefills the dialog's
        /// server field.
        /// </summary>
        static private String RootUrl = "";
        public override void DownloadMessage(RDOMail _mail, string tempfile)
        {
            _DownloadMessage(_mail, tempfile);
        }
        /// <summary>
        /// Removes any earlier file at this path before the new download writes there.
        /// </summary>
        static private void _DownloadMessage(RDOMail _mail, string tempfile)
        {
            using (Log log = new Log("VaultNET.DownloadMessage"))
            {
                //Delete TempFile (if it exists)
                if (File.Exists(tempfile))
                {
                    File.Delete(tempfile);
                }

                // Is the SSL Certificate to be trusted?
                NetworkCertificateInit();
                WebClient client = new WebClient();

                // initialize network cert validation
                NetworkCertificateInit();

                // Set the appropriate credentials
                if (VaultManager.VaultUseWinLogon || String.IsNullOrEmpty(VaultManager.VaultLogin))
                {
                    client.Credentials = null;
                    client.UseDefaultCredentials = true;
                }
                else if (String.IsNullOrEmpty(VaultManager.VaultDomain))
                {
                    client.Credentials = new NetworkCredential(VaultManager.VaultLogin, VaultManager.VaultPassword);
                }
                else
                {
                    client.Credentials = new NetworkCredential(VaultManager.VaultLogin, VaultManager.VaultPassword, VaultManager.VaultDomain);
                }
                try
                {
                    client.DownloadFile(GetVaultUrl(_mail), tempfile);
                }
                catch (WebException e)
                {
                    log.Warning(e.Message, e);

                    // ResponseHeaders is null when no response arrived, so headers are logged only
                    // when the server replied, for example with an error status.
                    if (client.ResponseHeaders != null)
                    {
                        log.Info(client.ResponseHeaders.ToString());
                    }

                    // Rethrown so that ExtractMessage catches it and reports the message as not
                    // vaulted.
                    throw e;
                }
                finally
                {
                    client.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds the download.asp address for the mail's archive item, asking for the server when
        /// none is set.
        /// </summary>
        private static String GetVaultUrl(RDOMail _mail)
        {
            // For server S and the default app, the result is
            // S/EnterpriseVault/download.asp?VaultId=<Archive ID>&SavesetId=<Saveset ID>.
            RootUrl = VaultManager.VaultServer;
            if (String.IsNullOrEmpty(RootUrl))
            {
                DisplayCredDialog();
                RootUrl = VaultManager.VaultServer;
            }
            return RootUrl + "/" + VaultManager.VaultApp + "/download.asp?VaultId=" + _mail.get_Fields(archiveID_DASL)
                + "&SavesetId=" + _mail.get_Fields(savesetID_DASL);
        }

        /// <summary>
        /// Only ever returns OK, because Cancel or Escape throws instead. Settings are saved only
        /// when the login box is non-empty, so OK with an empty login stores nothing and
        /// GetVaultUrl carries on with an empty server.
        /// </summary>
        private static DialogResult DisplayCredDialog()
        {
            DialogResult result = DialogResult.Cancel;
            CredentialsDialog dialog = new CredentialsDialog();
            dialog.server = RootUrl;
            dialog.login = VaultManager.VaultLogin;
            result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                if (dialog.login != "")
                {
                    VaultManager.VaultServer = dialog.server;
                    VaultManager.VaultLogin = dialog.login;
                    VaultManager.VaultPassword = dialog.password;
                }
                dialog.Dispose();
            }
            else
            {
                // user clicked cancel on the credentials dialog
                // User has requested cancelling this e-mail.
                dialog.Dispose();
                throw new CancelExportMessageException();
            }

            return result;
        }
        private static void NetworkCertificateInit()
        {
            // =========================================
            // Validate the server's SSL certificate.
            // =========================================
            ServicePointManager.ServerCertificateValidationCallback =
            new RemoteCertificateValidationCallback(CertificateValidation);
        }
        private static bool CertificateValidation(object sender, X509Certificate cert,
                        X509Chain chain, SslPolicyErrors Errors)
        {
            using (Log log = new Log("VaultNET.CertificateValidation"))
            {
                // Errors is a flags value, so a certificate with both a name mismatch and chain
                // errors matches no single case and is refused by the default branch.
                switch (Errors)
                {
                    case SslPolicyErrors.None:
                        return true;

                    case SslPolicyErrors.RemoteCertificateNameMismatch:
                        log.Warning("SSL certificate name mismatch.");
                        return false;

                    case SslPolicyErrors.RemoteCertificateChainErrors:
                        log.Warning("Error in certificate chain.");
                        return false;

                    case SslPolicyErrors.RemoteCertificateNotAvailable:
                        log.Warning("SSL certificate is not available.");
                        return false;

                    default:
                        return false;
                }
            }
        }
    }
}
