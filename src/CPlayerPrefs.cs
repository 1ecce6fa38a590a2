using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs whose values are stored AES-encrypted once useRijndael(true) has been called.
/// Booleans are stored as ints 1/0. Keys stay plain.
/// </summary>
public static class CPlayerPrefs
{
    /// <summary>
    /// Every get and set reads this flag, so set it before the first access. A value stored under
    /// the other setting is not converted.
    /// </summary>
    private static bool encrypted;
    /// <summary>
    /// A 32-byte SHA-256 digest, so AES runs with a 256-bit key.
    /// </summary>
    private static readonly byte[] key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("CPlayerPrefs: local save key of this game"));

    public static void useRijndael(bool use)
    {
        encrypted = use;
    }

    public static void SetString(string name, string value)
    {
        PlayerPrefs.SetString(name, encrypted ? Encrypt(value) : value);
    }

    public static string GetString(string name)
    {
        if (!PlayerPrefs.HasKey(name))
        {
            // A missing key gives an empty string, never null, and nothing is decrypted.
            return string.Empty;
        }
        string value = PlayerPrefs.GetString(name);
        return encrypted ? Decrypt(value) : value;
    }

    public static void SetInt(string name, int value)
    {
        if (encrypted)
        {
            // With encryption on, ints are stored as text. The invariant culture keeps "-5"
            // parseable under any locale.
            PlayerPrefs.SetString(name, Encrypt(value.ToString(CultureInfo.InvariantCulture)));
        }
        else
        {
            PlayerPrefs.SetInt(name, value);
        }
    }

    public static int GetInt(string name, int defaultValue = 0)
    {
        if (!PlayerPrefs.HasKey(name))
        {
            return defaultValue;
        }
        if (encrypted)
        {
            // A value that fails to decrypt or parse throws. It does not fall back to
            // defaultValue.
            return int.Parse(Decrypt(PlayerPrefs.GetString(name)), CultureInfo.InvariantCulture);
        }
        return PlayerPrefs.GetInt(name);
    }

    public static void SetBool(string name, bool value)
    {
        SetInt(name, value ? 1 : 0);
    }

    public static bool GetBool(string name, bool defaultValue = false)
    {
        // Any stored int other than 1 reads as false, e.g. 2.
        return GetInt(name, defaultValue ? 1 : 0) == 1;
    }

    public static bool HasKey(string name)
    {
        return PlayerPrefs.HasKey(name);
    }

    public static void DeleteKey(string name)
    {
        PlayerPrefs.DeleteKey(name);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    // The stored text is base64 of a random IV followed by the CBC cipher text.
    private static string Encrypt(string value)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            // Aes.Create makes a random IV for each call, so the same value is stored differently
            // each time.
            byte[] iv = aes.IV;
            byte[] plain = Encoding.UTF8.GetBytes(value);
            byte[] cipher;
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                // CBC with PKCS7 padding rounds up to 16-byte blocks. "300" becomes 16 bytes of
                // cipher, 32 with the IV, and 44 base64 characters.
                cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
            }
            byte[] stored = new byte[iv.Length + cipher.Length];
            Buffer.BlockCopy(iv, 0, stored, 0, iv.Length);
            Buffer.BlockCopy(cipher, 0, stored, iv.Length, cipher.Length);
            return Convert.ToBase64String(stored);
        }
    }

    private static string Decrypt(string value)
    {
        byte[] stored = Convert.FromBase64String(value);
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            // A 128-bit block gives the 16-byte IV that Encrypt wrote first.
            int ivLength = aes.BlockSize / 8;
            byte[] iv = new byte[ivLength];
            Buffer.BlockCopy(stored, 0, iv, 0, ivLength);
            aes.IV = iv;
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] plain = decryptor.TransformFinalBlock(stored, ivLength, stored.Length - ivLength);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
