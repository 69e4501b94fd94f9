/*
 * Round-trips text through DPAPI tied to the current Windows user, with no extra entropy, so only
 * that account can decrypt it.
 */
using System.Security.Cryptography;
using System.Text;

namespace Zaltenor.Toys
{
    /// <summary>
    /// Current-user DPAPI over UTF-8 text.
    /// </summary>
    public static class Encryption
    {
        public static byte[] Encrypt(string text)
        {
            return ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser);
        }

        public static string Decrypt(byte[] data)
        {
            // Unprotect throws on bytes from another account.
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser));
        }
    }
}
