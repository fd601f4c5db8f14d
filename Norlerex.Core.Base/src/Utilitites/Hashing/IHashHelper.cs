/*
 * Declares hashing of either raw bytes or text into a string result.
 */
namespace Norlerex.Core.Base.Utilitites.Hashing;

public interface IHashHelper
{
    public string ComputeHash(byte[] fileData);

    public string ComputeHash(string text);
}
