/*
 * Declares making a password of a given length from a supplied character map.
 */
namespace Norlerex.Core.Base.Utilitites.Security.Password;

public interface IPasswordGenerator
{
    public string MakePassword(int passwordLength, string characterMap);
}
