/*
 * Command-line check of the extraction path. It builds an in-memory shortcut holding the given
 * Archive ID and Saveset ID and hands it to the VaultManager singleton with a session over the
 * given mailbox folder. It then prints whether the message was vaulted. The exit code is 0 when
 * vaulted, 1 when not, and 2 on a wrong argument count.
 */
using System;
using System.Diagnostics;
using MessageCenter.EnterpriseVault;
using Redemption;

namespace ExtractArchived
{
    /// <summary>
    /// The add-in's part: extracts the archived original of one shortcut into the mailbox's Deleted Items.
    /// </summary>
    public static class Program
    {
        const String archiveID_DASL = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Archive ID";
        const String savesetID_DASL = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Saveset ID";
        const String shortcutClass = "IPM.Note.EnterpriseVault.Shortcut";

        /// <summary>
        /// The vault manager can open a Windows Forms credentials dialog, and such dialogs need a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: ExtractArchived.exe <mailbox folder> <Archive ID> <Saveset ID>");
                return 2;
            }
            Trace.Listeners.Add(new ConsoleTraceListener());

            MailboxSession session = new MailboxSession(args[0]);
            MailboxMail shortcut = new MailboxMail(null);
            shortcut.Fields[archiveID_DASL] = args[1];
            shortcut.Fields[savesetID_DASL] = args[2];
            Console.WriteLine("IsArchived(" + shortcutClass + "): " + VaultManager.Instance.IsArchived(shortcutClass));

            bool vaulted;
            MailboxMail message = (MailboxMail)VaultManager.Instance.ExtractMessage(shortcut, session, out vaulted);
            Console.WriteLine("vaulted: " + vaulted);
            // FileName is null when the in-memory shortcut itself comes back, that is, when
            // nothing was extracted.
            Console.WriteLine("message: " + (message.FileName ?? "the shortcut, in memory"));
            return vaulted ? 0 : 1;
        }
    }
}
