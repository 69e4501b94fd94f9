using System.IO;

namespace MessageCenter.Utils
{
    public static class Folders
    {
        /// <summary>
        /// The folder that holds the add-in's assemblies, MessageCenter.EnterpriseVault.dll among them.
        /// </summary>
        public static string AddinPath
        {
            get { return Path.GetDirectoryName(typeof(Folders).Assembly.Location); }
        }
    }
}
