/*
 * Produces password hashes and checks a password against a stored hash string.
 */
namespace Norlerex.Mvc.Core.Security.PasswordHashing
{
    public interface IPasswordHasher
    {
        string GeneratePasswordHash(string password);
        bool PasswordMatchesHash(string password, string passwordHash);
    }
}
