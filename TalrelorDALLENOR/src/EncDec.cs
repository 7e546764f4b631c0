/*
 * Turns text into Base64 ciphertext and back again. Encrypt and Decrypt each build a fresh AES
 * instance from the key text through Create. Each runs one TransformFinalBlock over the whole
 * UTF-8 buffer and disposes the algorithm and the transform when done.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Encoding of the credential store: AES under a key derived from the key text, as Base64.
    /// Decrypt with another key throws or gives other text.
    /// </summary>
    public static class EncDec
    {
        public static string Encrypt(string plain, string key)
        {
            using (SymmetricAlgorithm aes = Create(key))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(plain);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string Decrypt(string cipher, string key)
        {
            using (SymmetricAlgorithm aes = Create(key))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                // Convert.FromBase64String throws FormatException when the text is not Base64.
                // This happens before any decryption is tried.
                byte[] data = Convert.FromBase64String(cipher);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static SymmetricAlgorithm Create(string key)
        {
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            // Both the key and the IV come from the SHA-256 of the key text. The same key text
            // therefore always rebuilds the same cipher, and this is what lets Decrypt reverse
            // Encrypt.
            Aes aes = Aes.Create();
            // The SHA-256 hash is 32 bytes, so this sets a 256-bit AES key. The mode and padding
            // are whatever Aes.Create gives by default.
            aes.Key = hash;
            byte[] iv = new byte[16];
            // Copies the first 16 bytes of the hash, which is one AES block.
            Array.Copy(hash, iv, iv.Length);
            aes.IV = iv;
            return aes;
        }
    }
}
