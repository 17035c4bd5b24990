/*
 * Encrypts and decrypts text with Triple DES, using the MD5 hash of the UTF-8 passphrase as the
 * key, ECB mode and PKCS7 padding, and carries the ciphertext as Base64. Decrypt reverses Encrypt
 * only when given the same passphrase. Errors in either direction are swallowed: Encrypt then
 * returns the Base64 of no bytes, and Decrypt returns empty text.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace ZalvaRo
{
    public class NGEncryption
    {
        public static string Encrypt(string message, string passphrase)
        {
            byte[] results = new byte[0];

            UTF8Encoding utf8 = new UTF8Encoding();
            MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();
            // MD5 gives 16 bytes, which is a valid Triple DES key length.
            byte[] tdesKey = hashProvider.ComputeHash(utf8.GetBytes(passphrase));

            TripleDESCryptoServiceProvider tdesAlgorithm = new TripleDESCryptoServiceProvider();

            tdesAlgorithm.Key = tdesKey;
            tdesAlgorithm.Mode = CipherMode.ECB;
            tdesAlgorithm.Padding = PaddingMode.PKCS7;

            byte[] dataToEncrypt = utf8.GetBytes(message);
            try
            {
                results = tdesAlgorithm.CreateEncryptor().TransformFinalBlock(dataToEncrypt, 0, dataToEncrypt.Length);
            }
            catch (Exception)
            {
            }
            finally
            {
                tdesAlgorithm.Clear();
                hashProvider.Clear();
            }
            // If encryption failed, results is still the empty array, so this returns empty text.
            return Convert.ToBase64String(results);
        }

        public static string Decrypt(string message, string passphrase)
        {
            // Empty input returns empty text without touching the cipher.
            if (message == "") return "";
            byte[] results = new byte[0];

            UTF8Encoding utf8 = new UTF8Encoding();
            MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();
            byte[] tdesKey = hashProvider.ComputeHash(utf8.GetBytes(passphrase));

            TripleDESCryptoServiceProvider tdesAlgorithm = new TripleDESCryptoServiceProvider();

            tdesAlgorithm.Key = tdesKey;
            tdesAlgorithm.Mode = CipherMode.ECB;
            tdesAlgorithm.Padding = PaddingMode.PKCS7;

            try
            {
                // Base64 decoding happens inside the try, so malformed input also ends up as empty
                // output instead of an exception.
                byte[] dataToDecrypt = Convert.FromBase64String(message);
                results = tdesAlgorithm.CreateDecryptor().TransformFinalBlock(dataToDecrypt, 0, dataToDecrypt.Length);
            }
            catch (Exception)
            {
            }
            finally
            {
                tdesAlgorithm.Clear();
                hashProvider.Clear();
            }
            return utf8.GetString(results);
        }

    }
}
