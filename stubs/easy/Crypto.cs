/*
 * Stand-in for the "easy" encryption helper: AES-256-CBC with a key derived from the password by
 * PBKDF2 (SHA-256); the output is salt (16 bytes), IV (16 bytes), then the ciphertext.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace easy
{
    public static class Crypto
    {
        const int Iterations = 10000;

        static byte[] Key(string password, ReadOnlySpan<byte> salt)
        {
            return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, Iterations, HashAlgorithmName.SHA256, 32);
        }

        public static byte[] encrypt(string text, string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(16);
            byte[] iv = RandomNumberGenerator.GetBytes(16);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key(password, salt);
                byte[] body = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv);
                byte[] data = new byte[32 + body.Length];
                salt.CopyTo(data, 0);
                iv.CopyTo(data, 16);
                body.CopyTo(data, 32);
                return data;
            }
        }

        public static string decrypt(byte[] data, string password)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key(password, data.AsSpan(0, 16));
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(32), data.AsSpan(16, 16)));
            }
        }
    }
}
