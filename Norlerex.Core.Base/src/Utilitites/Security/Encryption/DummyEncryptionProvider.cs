/*
 * Marks text with a fixed suffix instead of encrypting it; Encrypt("a") gives "aencrypted".
 */
namespace Norlerex.Core.Base.Utilitites.Security.Encryption
{
    public class DummyEncryptionProvider : IEncryptionProvider
    {
        public  string Encrypt(string text)
        {
            return text + "encrypted";
        }

        /// <summary>
        /// Decrypt also appends its own suffix: Decrypt("x") gives "xdecrypted".
        /// </summary>
        public  string Decrypt(string cipherText)
        {
            return cipherText + "decrypted";
        }
    }
}
