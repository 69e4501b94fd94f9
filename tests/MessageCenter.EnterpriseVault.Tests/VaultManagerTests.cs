/*
 * Checks VaultManager's registry-backed settings. With the key deleted they give their defaults.
 * The login and password are stored as bytes that differ from their UTF-8 text, yet read back
 * intact. Tests run one at a time because both test classes share this key and the singleton.
 */
using System.Text;
using MessageCenter.EnterpriseVault;
using Microsoft.Win32;
using Xunit;

// The settings live in one registry key and the manager is a singleton: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MessageCenter.EnterpriseVault.Tests
{
    public class VaultManagerTests
    {
        /// <summary>
        /// Must match the key that Reg.GetRegistryKey opens; ExtractMessageTests also deletes it to
        /// start clean.
        /// </summary>
        public const string SettingsKey = "Software\\Zaltenor, LLC\\MessageExport";

        [Fact]
        public void IsArchived_IsTrueForTheShortcutClassOnly()
        {
            // Only the exact shortcut message class counts as archived.
            Assert.True(VaultManager.Instance.IsArchived("IPM.Note.EnterpriseVault.Shortcut"));
            Assert.False(VaultManager.Instance.IsArchived("IPM.Note"));
        }

        [Fact]
        public void Settings_HaveDefaultsWhileTheKeyIsAbsent()
        {
            // Passing false means no error is raised when the key is already absent.
            Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);

            Assert.Equal("", VaultManager.VaultServer);
            Assert.Equal("EnterpriseVault", VaultManager.VaultApp);
            Assert.Equal("", VaultManager.VaultLogin);
            Assert.Equal("", VaultManager.VaultPassword);
            Assert.True(VaultManager.VaultUseWinLogon);
        }

        [Fact]
        public void LoginAndPassword_AreStoredEncryptedAndReadBack()
        {
            Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
            VaultManager.VaultLogin = "alice";
            VaultManager.VaultPassword = "s3cret";

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey))
            {
                // The cast expects a binary value, and the inequality shows that the plain UTF-8
                // bytes were not stored.
                Assert.NotEqual(Encoding.UTF8.GetBytes("s3cret"), (byte[])key.GetValue("VaultPassword"));
                Assert.NotEqual(Encoding.UTF8.GetBytes("alice"), (byte[])key.GetValue("VaultLogin"));
            }
            Assert.Equal("alice", VaultManager.VaultLogin);
            Assert.Equal("s3cret", VaultManager.VaultPassword);
        }
    }
}
