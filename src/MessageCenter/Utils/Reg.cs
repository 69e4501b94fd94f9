using Microsoft.Win32;

namespace MessageCenter.Utils
{
    public static class Reg
    {
        /// <summary>
        /// Opens the MessageExport settings key under HKCU, creating it when absent.
        /// </summary>
        public static RegistryKey GetRegistryKey(RegistryKeyPermissionCheck permissionCheck)
        {
            return Registry.CurrentUser.CreateSubKey("Software\\Zaltenor, LLC\\MessageExport", permissionCheck);
        }
    }
}
