/*
 * Encrypts and decrypts strings with DESCryptoServiceProvider, which defaults to CBC mode with
 * PKCS7 padding. The key is the UTF-8 bytes of the first 8 characters of the key string, and the
 * IV is the fixed Keys array. EncryptDES returns Base64 ciphertext and DecryptDES reverses it. Any
 * exception returns null instead, including a short key, bad Base64 or a wrong key.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;


public static class PGText
{
    /// <summary>
    /// Both methods use this as the IV, so changing it leaves earlier ciphertext undecryptable.
    /// </summary>
    static byte[] Keys = {	    0x01,
							0x02,
							0x03,
							0x04,
							0x05,
							0x06,
							0x07,
							0x08};

    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // Substring throws when the key has fewer than 8 characters, and the catch then
            // returns null. DES needs exactly 8 key bytes, so any non-ASCII character here, which
            // UTF-8 widens, also ends in null.
            string path = encryptKey.Substring(0, 8);

            byte[] rgbKey = Encoding.UTF8.GetBytes(path);

            byte[] rgbIV = Keys;

            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);

            using DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();

            using MemoryStream mStream = new MemoryStream();

            using ICryptoTransform transform = dCSP.CreateEncryptor(rgbKey, rgbIV);

            using CryptoStream cStream = new CryptoStream(mStream, transform, CryptoStreamMode.Write);

            cStream.Write(inputByteArray, 0, inputByteArray.Length);

            // Writes the padded last block; without this call mStream would lack the final block.
            cStream.FlushFinalBlock();

            return Convert.ToBase64String(mStream.ToArray());
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            // Must take the same 8 characters as EncryptDES, or decryption fails on padding and
            // returns null.
            string path = decryptKey.Substring(0, 8);

            byte[] strings = Encoding.UTF8.GetBytes(path);

            byte[] rgbKey = strings;

            byte[] rgbIV = Keys;

            byte[] inputByteArray = Convert.FromBase64String(decryptString);

            using DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();

            using MemoryStream mStream = new MemoryStream();

            using ICryptoTransform transform = dCSP.CreateDecryptor(rgbKey, rgbIV);

            using CryptoStream cStream = new CryptoStream(mStream, transform, CryptoStreamMode.Write);

            cStream.Write(inputByteArray, 0, inputByteArray.Length);

            cStream.FlushFinalBlock();

            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch (Exception)
        {
            return null;
        }
    }
}
