/*
 * Encrypts and decrypts strings with AES under a fixed Base64 key constant. The output has the
 * form cipher:iv, with both parts in Base64. Encrypt draws a fresh random IV on each call, so the
 * same text encrypts differently every time. Decrypt splits the text apart and reuses the stored
 * IV. Both directions push their bytes through one shared CryptoStream helper.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Norlerex.Core.Base.Utilitites.Security.Encryption
{
    public class DefaultEncryptionProvider : IEncryptionProvider
    {
        private const string Key = "AAAAAAAAAAAAAAAAAAAAAA==";// WARNING: Please use your own key and don't use this key!

        public string Encrypt(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            var bytes = Encoding.UTF8.GetBytes(text);
            // Sixteen bytes matches the AES block size, which the IV has to equal.
            var iv= GetRandomData(16);
            var keyBytes = Convert.FromBase64String(Key);
            byte[] resultBytes;

            using (var aes = Aes.Create())
            {
                aes.Key = keyBytes;
                aes.IV = iv;

                using (var encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                {
                    resultBytes = UseCryptoTransform(bytes, encryptor);
                }
            }

            // Base64 never contains a colon, so the colon separates the two parts without
            // ambiguity.
            var cipherText = $"{Convert.ToBase64String(resultBytes)}:{Convert.ToBase64String(iv)}";
            return cipherText;
        }

        public string Decrypt(string cipherText)
        {
            // The input must hold a colon; without one, values[1] throws IndexOutOfRangeException.
            var values = cipherText.Split(':');
            var cipherBytes = Convert.FromBase64String(values[0]);
            var iv = Convert.FromBase64String(values[1]);
            var keyBytes = Convert.FromBase64String(Key);
            byte[] resultBytes;

            using (var aes = Aes.Create())
            {
                aes.Key = keyBytes;
                aes.IV = iv;

                using (var decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                    resultBytes = UseCryptoTransform(cipherBytes, decryptor);
            }

            var text = Encoding.UTF8.GetString(resultBytes);
            return text;
        }

        private static byte[] UseCryptoTransform(byte[] buffer, ICryptoTransform transform)
        {
            byte[] resultBytes;

            using (var streamEncryption = new MemoryStream())
            {
                // Disposing the CryptoStream flushes the final padded block into the memory
                // stream. That is why ToArray runs only after this using block ends.
                using (var stream = new CryptoStream(streamEncryption, transform, CryptoStreamMode.Write))
                {
                    stream.Write(buffer);
                }

                resultBytes = streamEncryption.ToArray();
            }

            return resultBytes;
        }

        private static byte[] GetRandomData(int bytes)
        {
            var data = new byte[bytes];
            var rng = RandomNumberGenerator.Create();
            rng.GetBytes(data);

            return data;
        }
    }
}
