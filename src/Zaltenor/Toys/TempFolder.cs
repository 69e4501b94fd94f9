using System.IO;

namespace Zaltenor.Toys
{
    public static class TempFolder
    {
        /// <summary>
        /// Creates a new empty folder under the system temp folder and returns its path.
        /// </summary>
        public static string CreateFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
