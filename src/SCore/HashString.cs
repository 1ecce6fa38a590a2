using System.Security.Cryptography;
using System.Text;

namespace SCore
{
    public static class HashString
    {
        /// <summary>
        /// Lowercase hex MD5 of the UTF-8 text, the request signature the game's servers check.
        /// </summary>
        public static string Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }
    }
}
