/*
 * Turns an archive shortcut into a real message: it downloads the archived item into a temp .msg
 * file, opens that file through the Redemption session and moves the result to Deleted Items. Each
 * download goes first through the content-management API vault and falls back to the HTTP vault on
 * failure; after repeated failures the API is dropped. One shared instance, reached through
 * Instance, owns the single temp file path that every download reuses. Static properties keep the
 * server, app, domain, login, password and Windows-logon settings in the current user's registry,
 * with the login and password stored encrypted.
 */
using System;
using System.IO;
using Zaltenor.Toys;
using MessageCenter.Utils;
using Microsoft.Win32;
using Redemption;

namespace MessageCenter.EnterpriseVault
{
    public class VaultManager
    {
        /// <summary>
        /// Created when the class is first used, so the temp folder and file name are made at that
        /// point. The protected constructor leaves subclasses as the only other way to make an
        /// instance.
        /// </summary>
        private static VaultManager self_ = new VaultManager();

        /// <summary>
        /// Counts consecutive API failures, and each API success resets it to 0. The check in
        /// DownloadMessage uses it to turn the API off.
        /// </summary>
        private int vaultApiErrorCount = 0;  // 0 = no error.

        /// <summary>
        /// TempDir is made once and then kept. TempFile is a random .msg name inside it, or empty
        /// when it could not be made.
        /// </summary>
        private string TempDir;
        private string TempFile;

        /// <summary>
        /// Never assigned, so Vault_Curl always returns null.
        /// </summary>
        IVault _VaultCurl;
        /// <summary>
        /// Both vaults are created lazily by the properties below and then reused for every
        /// download.
        /// </summary>
        IVault _VaultNET;
        IVault _VaultEVContentManagementAPI;

        public static VaultManager Instance
        {
            get { return self_; }
        }

        /// <summary>
        /// Only ever set to false, once the failure count passes its limit. Nothing sets it back,
        /// so from then on this instance always uses the HTTP vault.
        /// </summary>
        private bool useVaultApi = true;

        protected VaultManager() {
			_GenTempFile();
        }

        /// <summary>
        /// Keeps an existing TempDir and only draws a new random file name, so a retry after a
        /// failed delete moves to a fresh file in the same folder. Any failure, including making
        /// the folder, leaves TempFile empty.
        /// </summary>
        private void _GenTempFile()
        {
            try
            {
                if (string.IsNullOrEmpty(TempDir))
                {
                    TempDir = TempFolder.CreateFolder();
                }

                TempFile = Path.Combine(TempDir, Path.GetRandomFileName() + ".msg");
            }
            catch
            {
                TempFile = String.Empty;
            }
        }
        /// <summary>
        /// Determine if the Message Class corresponds to Archived e-mail.
        /// </summary>
        public bool IsArchived(String MessageClass)
        {
			// Exact, case-sensitive match, so a class with a suffix or different casing counts as
			// not archived.
			if (MessageClass == "IPM.Note.EnterpriseVault.Shortcut")
				return true;
			else
				return false;
        }

        IVault Vault_Curl
        {
            get { return _VaultCurl; }
        }
        IVault Vault_NET
        {
            get
            {
                if (_VaultNET == null)
                {
                    _VaultNET = new VaultNET();
                }
                return _VaultNET;
            }
        }
        IVault Vault_EVContentManagementAPI
        {
            get
            {
                if (_VaultEVContentManagementAPI == null)
                {
                    // If the KVS assembly cannot be loaded, this throws inside DownloadMessage's
                    // try, the field stays null, and the next download tries to load it again.
                    _VaultEVContentManagementAPI = new EVContentManagementVault();
                }
                return _VaultEVContentManagementAPI;
            }
        }

        /// <summary>
        /// Writes the archived item to TempFile and leaves it there for ExtractMessage to open.
        /// Errors from the HTTP vault pass to the caller.
        /// </summary>
        private void DownloadMessage(RDOMail _mail)
        {
            using (Log log = new Log("VaultManager.DownloadMessage"))
            {
                // Delete TempFile (if it exists)
                try
                {
                    // Removing the previous download, or switching to a new name when it cannot be
                    // removed, keeps the last message's content from being read for this mail.
                    if (File.Exists(TempFile))
                    {
                        File.Delete(TempFile);
                    }
                }
                catch
                {
                    _GenTempFile();
                }

                if (useVaultApi)
                {
                    try
                    {
                        Vault_EVContentManagementAPI.DownloadMessage(_mail, TempFile);
                        // Resetting here means only consecutive failures move toward the limit.
                        vaultApiErrorCount = 0;
                    }
                    catch (Exception e)
                    {
                        //log the error- the extraction service was unable to extract from EV
                        log.Info("Downloading via API failed, using HTTP", e);

                        // If the HTTP vault also throws, that exception leaves this method,
                        // including the CancelExportMessageException raised when the credentials
                        // dialog is cancelled.
                        Vault_NET.DownloadMessage(_mail, TempFile);

                        //try to prevent it using the API again like the server extractor
                        if (vaultApiErrorCount++ > 10)
                        {
                            useVaultApi = false;
                        }
                    }
                }
                else
                {
                    Vault_NET.DownloadMessage(_mail, TempFile);
                }
            }
        }


        /// <summary>
        /// On success it returns the downloaded copy, already moved into Deleted Items, with
        /// vaulted true. On any failure other than a cancel it returns the shortcut it was given
        /// with vaulted false.
        /// </summary>
        public RDOMail ExtractMessage(RDOMail _mail, RDOSession rdosession, out bool vaulted)
		{
            using (Log log = new Log("VaultManager.ExtractMessage"))
            {
                vaulted = true;
                try
                {
                    // download message from Vault
                    // then open it
                    // then move it to deleted items
                    DownloadMessage(_mail);
                    log.Info("Vault temp file exists: " + File.Exists(TempFile));

                    // Now extract the Vault Temp .msg file to a RDOMail message.
                    RDOMail message = rdosession.GetMessageFromMsgFile(TempFile, false);
                    // Move returns the item in its new folder, and that item replaces _mail as the
                    // value returned below.
                    _mail = message.Move(rdosession.GetDefaultFolder(rdoDefaultFolders.olFolderDeletedItems));
                }
                catch (CancelExportMessageException e)
                {
                    // A cancel from the credentials dialog goes on to the caller rather than being
                    // logged and reported as vaulted = false.
                    throw e;
                }
                catch (Exception e)
                {
                    log.Warning("Enterprise vault error", e);
                    vaulted = false;
                }
                return _mail;
            }
        }

        #region Registry Settings

        #region Vault Server
        /// <summary>
        /// Reads as empty when the product key under HKEY_CURRENT_USER or the value is missing. The
        /// key opened here only checks that the product key exists; the value itself is read
        /// through Reg.GetRegistryKey. The setter writes without that check.
        /// </summary>
        public static String VaultServer
        {
            get
            {
                // Get the MessageExport key in the registry
                RegistryKey parent = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
                if (parent == null)
                {
                    return "";
                }
                parent.Close();
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    // Does the KEY (Name-Value) pair exist?
                    if (regkey.GetValue("VaultServer") == null)
                    {
                        return "";
                    }
                    return regkey.GetValue("VaultServer") as String;
                }
                finally
                {
                    regkey.Close();
                }
            }
            set
            {
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    regkey.SetValue("VaultServer", value, RegistryValueKind.String);
                }
                finally
                {
                    regkey.Close();
                }
            }
        }
        #endregion

        #region Vault App
        /// <summary>
        /// Defaults to EnterpriseVault, the path segment VaultNET puts between the server and
        /// download.asp.
        /// </summary>
        public static String VaultApp
        {
            get
            {
                // Get the MessageExport key in the registry
                RegistryKey parent = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
                if (parent == null)
                {
                    return "EnterpriseVault";
                }
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

                // Does the KEY (Name-Value) pair exist?
                if (regkey.GetValue("VaultApp") == null)
                {
                    return "EnterpriseVault";
                }
                return regkey.GetValue("VaultApp") as String;
            }
            set
            {
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    regkey.SetValue("VaultApp", value, RegistryValueKind.String);
                }
                finally
                {
                    regkey.Close();
                }
            }
        }
        #endregion

        #region Vault Domain
        /// <summary>
        /// Empty by default. VaultNET adds a domain to the network credential only when this is
        /// non-empty.
        /// </summary>
        public static String VaultDomain
        {
            get
            {
                // Get the MessageExport key in the registry
                RegistryKey parent = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
                if (parent == null)
                {
                    return "";
                }
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

                // Does the KEY (Name-Value) pair exist?
                if (regkey.GetValue("VaultDomain") == null)
                {
                    return "";
                }
                return regkey.GetValue("VaultDomain") as String;
            }
            set
            {
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    regkey.SetValue("VaultDomain", value, RegistryValueKind.String);
                }
                finally
                {
                    regkey.Close();
                }
            }
        }
        #endregion

        #region Vault Login
        /// <summary>
        /// Stored as a binary value made by Encryption.Encrypt and decrypted on read. An absent
        /// value reads as empty, which makes VaultNET use Windows credentials.
        /// </summary>
        public static String VaultLogin
        {
            get
            {
                // Get the MessageExport key in the registry
                RegistryKey parent = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
                if (parent == null)
                {
                    return "";
                }
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

                // Does the KEY (Name-Value) pair exist?
                if (regkey.GetValue("VaultLogin") == null)
                {
                    return "";
                }
                return Encryption.Decrypt(regkey.GetValue("VaultLogin") as Byte[]);
            }
            set
            {
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    regkey.SetValue("VaultLogin", Encryption.Encrypt(value), RegistryValueKind.Binary);
                }
                finally
                {
                    regkey.Close();
                }
            }
        }
        #endregion

        #region Vault Password
        /// <summary>
        /// Stored encrypted like VaultLogin. It is written only after the credentials dialog is
        /// accepted with a non-empty login.
        /// </summary>
        public static String VaultPassword
        {
            get
            {
                // Get the MessageExport key in the registry
                RegistryKey parent = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
                if (parent == null)
                {
                    return "";
                }
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

                // Does the KEY (Name-Value) pair exist?
                if (regkey.GetValue("VaultPassword") == null)
                {
                    return "";
                }
                return Encryption.Decrypt(regkey.GetValue("VaultPassword") as Byte[]);
            }
            set
            {
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    regkey.SetValue("VaultPassword", Encryption.Encrypt(value), RegistryValueKind.Binary);
                }
                finally
                {
                    regkey.Close();
                }
            }
        }
        #endregion

        #region Vault Use Windows Credentials
        /// <summary>
        /// True when the key or value is missing. Stored as DWORD 1 or 0, and on read only exactly
        /// 1 means true, so a value of 2 reads as false.
        /// </summary>
        public static bool VaultUseWinLogon
        {
            get
            {
                // Get the MessageExport key in the registry
                RegistryKey parent = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
                if (parent == null)
                {
                    return true;
                }
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

                // Does the KEY (Name-Value) pair exist?
                if (regkey.GetValue("VaultUseWindowsCredentials") == null)
                {
                    return true;
                }
                Object setting = regkey.GetValue("VaultUseWindowsCredentials", 1);
                int intSetting = Convert.ToInt32(setting);
                return intSetting == 1;
            }
            set
            {
                RegistryKey regkey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    regkey.SetValue("VaultUseWindowsCredentials", value ? 1 : 0, RegistryValueKind.DWord);
                }
                finally
                {
                    regkey.Close();
                }
            }
        }
        #endregion
   
        #endregion
    }

}
