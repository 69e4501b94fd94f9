/*
 * Runs VaultManager.Instance.ExtractMessage end to end over a temp root that holds a vault store
 * with one item, A1/S1.msg, and a mailbox folder. Each test picks one route: HTTP to the
 * VaultServer stub on a free loopback port, the content management API through EV_STORE, or the
 * credentials dialog. Each test then expects either a file in Deleted Items with the stored bytes,
 * or the shortcut back with vaulted false. The settings are persistent statics, so the constructor
 * resets them along with EV_STORE. Dispose stops the server and deletes the root.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using EnterpriseVault;
using Microsoft.Win32;
using Redemption;
using Xunit;
using Zaltenor.Toys;

namespace MessageCenter.EnterpriseVault.Tests
{
    /// <summary>
    /// ExtractMessage as the add-in calls it, over a mailbox folder and a vault store on disk.
    /// </summary>
    public class ExtractMessageTests : IDisposable
    {
        const String archiveID_DASL = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Archive ID";
        const String savesetID_DASL = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Saveset ID";

        private readonly string _root = TempFolder.CreateFolder();
        /// <summary>
        /// Compared byte for byte with the extracted file.
        /// </summary>
        private readonly byte[] _stored = { 1, 2, 3, 0, 4, 5 };
        private readonly MailboxSession _session;
        private VaultServer _server;

        public ExtractMessageTests()
        {
            Directory.CreateDirectory(Path.Combine(Store, "A1"));
            File.WriteAllBytes(Path.Combine(Store, "A1", "S1.msg"), _stored);
            _session = new MailboxSession(Path.Combine(_root, "mailbox"));
            // Removes the registry settings so that a server, login or password left by an earlier
            // test cannot leak into this one; passing false means no error is raised when the key
            // is absent.
            Registry.CurrentUser.DeleteSubKeyTree(VaultManagerTests.SettingsKey, false);
            // Environment variables are process-wide, and the API stub reads EV_STORE, so only the
            // test that sets it may take that route.
            Environment.SetEnvironmentVariable("EV_STORE", null);
        }

        private string Store
        {
            get { return Path.Combine(_root, "store"); }
        }

        /// <summary>
        /// Starts the vault stand-in on a free loopback port and returns its root address.
        /// </summary>
        private string StartServer(string login = null, string password = null)
        {
            // Port 0 makes the OS pick a free port. The probe is stopped so that the stub can bind
            // that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener prefixes must end in a slash, while the URL that is returned and stored
            // as the server has none.
            _server = new VaultServer(Store, url + "/", login, password);
            return url;
        }

        private RDOMail Extract(MailboxMail shortcut, out bool vaulted)
        {
            // Archive ID names the store folder; the caller's Saveset ID names the .msg file in
            // it.
            shortcut.Fields[archiveID_DASL] = "A1";
            return VaultManager.Instance.ExtractMessage(shortcut, _session, out vaulted);
        }

        private RDOMail Extract(string savesetId, out bool vaulted)
        {
            MailboxMail shortcut = new MailboxMail(null);
            shortcut.Fields[savesetID_DASL] = savesetId;
            return Extract(shortcut, out vaulted);
        }

        private void AssertInDeletedItems(RDOMail message)
        {
            string file = ((MailboxMail)message).FileName;
            // The mailbox stub names each default folder after its enum value, so this shows that
            // Deleted Items was the folder asked for.
            Assert.Equal(Path.Combine(_root, "mailbox", "olFolderDeletedItems"), Path.GetDirectoryName(file));
            Assert.Equal(_stored, File.ReadAllBytes(file));
        }

        /// <summary>
        /// Answers the credentials dialog once it shows, from inside its modal loop.
        /// </summary>
        private static void AnswerDialog(Action<CredentialsDialog> answer)
        {
            // A Windows Forms timer ticks only while this thread pumps messages, here inside the
            // dialog's modal loop.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                CredentialsDialog dialog = Application.OpenForms.OfType<CredentialsDialog>().FirstOrDefault();
                if (dialog != null && dialog.Visible)
                {
                    // Disposed before answering so that it cannot fire a second time.
                    timer.Dispose();
                    answer(dialog);
                }
            };
            timer.Start();
        }

        [Fact]
        public void StoredMessage_IsDownloadedOverHttpIntoDeletedItems()
        {
            VaultManager.VaultServer = StartServer();
            bool vaulted;

            RDOMail message = Extract("S1", out vaulted);

            Assert.True(vaulted);
            AssertInDeletedItems(message);
        }

        [Fact]
        public void WithEvStore_TheApiRouteFetchesWithoutServer()
        {
            Environment.SetEnvironmentVariable("EV_STORE", Store);
            // Passing therefore shows that the API route was taken rather than HTTP.
            VaultManager.VaultServer = "http://127.0.0.1:9"; // nothing listens there
            bool vaulted;

            RDOMail message = Extract("S1", out vaulted);

            Assert.True(vaulted);
            AssertInDeletedItems(message);
        }

        [Fact]
        public void ItemTheVaultLacks_GivesTheShortcutBack()
        {
            VaultManager.VaultServer = StartServer();
            MailboxMail shortcut = new MailboxMail(null);
            shortcut.Fields[savesetID_DASL] = "missing";
            bool vaulted;

            // The very same object must come back, not a copy.
            Assert.Same(shortcut, Extract(shortcut, out vaulted));
            Assert.False(vaulted);
        }

        [Fact]
        public void StoredLogin_PassesTheBasicCheck_AndAWrongPasswordDoesNot()
        {
            VaultManager.VaultServer = StartServer("alice", "s3cret");
            // Off, so that the stored login is sent by Basic authentication.
            VaultManager.VaultUseWinLogon = false;
            VaultManager.VaultLogin = "alice";
            VaultManager.VaultPassword = "s3cret";
            bool vaulted;

            AssertInDeletedItems(Extract("S1", out vaulted));
            Assert.True(vaulted);

            VaultManager.VaultPassword = "wrong";
            // The stub answers 401 to the wrong credentials, and that must give vaulted false.
            Extract("S1", out vaulted);
            Assert.False(vaulted);
        }

        [Fact]
        public void WithoutServer_TheDialogAsks_CancelAbortsAndOkStoresAndGoesOn()
        {
            // The URL is not stored, so VaultServer stays empty after the reset, and the manager
            // has to ask through the dialog.
            string url = StartServer();
            AnswerDialog(dialog => dialog.CancelButton.PerformClick());
            bool vaulted;

            Assert.Throws<CancelExportMessageException>(() => Extract("S1", out vaulted));
            // Cancelling must not store anything.
            Assert.Equal("", VaultManager.VaultServer);

            AnswerDialog(dialog =>
            {
                dialog.server = url;
                dialog.login = "alice";
                // The password box is looked up by control name.
                dialog.Controls["_password"].Text = "s3cret";
                dialog.AcceptButton.PerformClick();
            });
            AssertInDeletedItems(Extract("S1", out vaulted));
            Assert.True(vaulted);
            // After OK, the dialog's values are persisted and the extraction goes on.
            Assert.Equal(url, VaultManager.VaultServer);
            Assert.Equal("alice", VaultManager.VaultLogin);
            Assert.Equal("s3cret", VaultManager.VaultPassword);
        }

        public void Dispose()
        {
            if (_server != null)
            {
                _server.Dispose();
            }
            Directory.Delete(_root, true);
        }
    }
}
