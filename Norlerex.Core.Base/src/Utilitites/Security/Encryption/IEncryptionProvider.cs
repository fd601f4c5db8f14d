/*
 * Declares two-way string encryption, where Decrypt takes the cipher text that Encrypt yields.
 */
namespace Norlerex.Core.Base.Utilitites.Security.Encryption;

public interface IEncryptionProvider
{
    public string Encrypt(string text);
    public string Decrypt(string cipherText);
}
