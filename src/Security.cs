/*
 * Encrypts and decrypts strings with AES under a key derived from a password; the config lines are
 * written with it. Encrypt derives a 256-bit key, lets Aes.Create pick a random IV and returns
 * base64 ciphertext, a semicolon and the base64 IV. Decrypt splits that text apart and reverses
 * the steps with the same derived key.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace TelteVik
{
    public static class Security
    {
        public static string Encrypt(this string clearValue, string encryptionKey)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = CreateKey(encryptionKey);
                
                // The IV travels with the ciphertext because it changes on every call, so
                // encrypting the same text twice gives different output.
                return Convert.ToBase64String(AesEncryptStringToBytes(clearValue, aes.Key, aes.IV)) + ";" + Convert.ToBase64String(aes.IV);
            }
        }

        public static byte[] AesEncryptStringToBytes(string plainText, byte[] key, byte[] iv)
        {
            // Empty plaintext is rejected with ArgumentNullException, the same as null.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (key == null || key.Length == 0)
                throw new ArgumentNullException("key");
            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException("iv");

            byte[] encrypted;

            using (Aes aes = Aes.Create())
            {

                aes.Key = key;
                aes.IV = iv;

                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (ICryptoTransform encryptor = aes.CreateEncryptor())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            // Disposing the writer flushes and closes the CryptoStream, which
                            // writes the final padded block; ToArray is read only after that, and
                            // a MemoryStream still allows ToArray once it is closed.
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                swEncrypt.Write(plainText);
                            }
                        }
                    }
                    encrypted = msEncrypt.ToArray();
                }
            }
            return encrypted;
        }

        /// <summary>
        /// PBKDF2 with 300 iterations and a fixed salt, so the same password always gives the same
        /// key, which Decrypt depends on; the default keyBytes of 32 gives an AES-256 key.
        /// </summary>
        public static byte[] CreateKey(string password, int keyBytes = 32)
        {
            const int Iterations = 300;
            var keySalt = new Byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };
            return new Rfc2898DeriveBytes(password, keySalt, Iterations).GetBytes(keyBytes);
        }

        public static string Decrypt(this string encryptedValue, string encryptionKey)
        {

            // Text after the first semicolon is the IV and text before it is the ciphertext;
            // base64 never contains a semicolon. Input with no semicolon makes the second
            // Substring throw.
            string iv = encryptedValue.Substring(encryptedValue.IndexOf(';') + 1, encryptedValue.Length - encryptedValue.IndexOf(';') - 1);

            encryptedValue = encryptedValue.Substring(0, encryptedValue.IndexOf(';'));

            return AesDecryptStringFromBytes(Convert.FromBase64String(encryptedValue), CreateKey(encryptionKey), Convert.FromBase64String(iv));
        }

        /// <summary>
        /// Reverses AesEncryptStringToBytes; a wrong key or IV usually fails the padding check and
        /// throws CryptographicException.
        /// </summary>
        public static string AesDecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] iv)
        {
            if (cipherText == null || cipherText.Length == 0)
                throw new ArgumentNullException("cipherText");

            if (key == null || key.Length == 0)
                throw new ArgumentNullException("key");

            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException("iv");

            string plaintext = null;

            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                // Read the decrypted bytes from the decrypting stream
                                // and place them in a string.
                                plaintext = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }
            return plaintext;
        }
    }
}
