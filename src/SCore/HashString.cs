using System;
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
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }
}
