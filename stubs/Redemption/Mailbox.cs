// Stand-in for the Redemption COM library (not to be had here): a mailbox kept in a folder on disk,
// with the members that the library calls. A message is a .msg file; a default folder is a subfolder.
using System.Collections.Generic;
using System.IO;

namespace Redemption
{
    /// <summary>
    /// A session over a mailbox folder.
    /// </summary>
    public class MailboxSession : RDOSession
    {
        private readonly string _path;

        public MailboxSession(string path)
        {
            _path = path;
        }

        /// <summary>
        /// The subfolder named after the kind, made when first asked for.
        /// </summary>
        public RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType)
        {
            return new MailboxFolder(Directory.CreateDirectory(Path.Combine(_path, FolderType.ToString())).FullName);
        }

        public RDOMail GetMessageFromMsgFile(string FileName, bool CreateNew)
        {
            if (!CreateNew && !File.Exists(FileName))
            {
                throw new FileNotFoundException("No message file", FileName);
            }
            return new MailboxMail(FileName);
        }
    }

    public class MailboxFolder : RDOFolder
    {
        public MailboxFolder(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    /// <summary>
    /// A message over its file (null for a shortcut made in memory), with fields set by whoever creates it.
    /// </summary>
    public class MailboxMail : RDOMail
    {
        public MailboxMail(string fileName)
        {
            FileName = fileName;
            Fields = new Dictionary<string, object>();
        }

        public string FileName { get; private set; }

        /// <summary>
        /// Fields by DASL name.
        /// </summary>
        public Dictionary<string, object> Fields { get; private set; }

        public object get_Fields(object PropTag)
        {
            object value;
            return Fields.TryGetValue((string)PropTag, out value) ? value : null;
        }

        /// <summary>
        /// Moves the file into the folder under a name not yet taken there.
        /// </summary>
        public RDOMail Move(RDOFolder DestFolder)
        {
            string folder = ((MailboxFolder)DestFolder).Path;
            string target = Path.Combine(folder, Path.GetFileName(FileName));
            for (int i = 2; File.Exists(target); i++)
            {
                target = Path.Combine(folder, Path.GetFileNameWithoutExtension(FileName) + " (" + i + ")" + Path.GetExtension(FileName));
            }
            File.Move(FileName, target);
            return new MailboxMail(target);
        }
    }
}
