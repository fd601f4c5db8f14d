/*
 * Hashes passwords with PBKDF2 (HMAC-SHA1, 10,000 iterations, 32-byte output) and a random 16-byte
 * salt, storing both in Base64 as "hash:salt". Verification splits that string, rehashes the
 * candidate password with the stored salt and compares the two hashes.
 */
using System;
using System.Security.Cryptography;

using Microsoft.AspNetCore.Cryptography.KeyDerivation;

namespace Norlerex.Mvc.Core.Security.PasswordHashing
{
    public class PasswordHasher : IPasswordHasher
    {
        public string GeneratePasswordHash(string password)
        {
            if (password is null)
            {
                throw new ArgumentNullException(nameof(password));
            }

            var salt = new byte[128 / 8];
            using RandomNumberGenerator rng = RandomNumberGenerator.Create();
            rng.GetBytes(salt);
            string hashedPassword = MakeHash(password, salt);

            // Base64 never contains ':', so the first colon always separates the hash from the
            // salt.
            return $"{hashedPassword}:{Convert.ToBase64String(salt)}";
        }

        private string MakeHash(string password, byte[] salt)
        {
            return Convert.ToBase64String(KeyDerivation.Pbkdf2(
                password,
                salt,
                KeyDerivationPrf.HMACSHA1,
                10000,
                256 / 8));
        }

        public bool PasswordMatchesHash(string password, string passwordHash)
        {
            // A stored value without a colon makes parts[1] throw IndexOutOfRangeException, and
            // invalid Base64 throws FormatException.
            string[] parts = passwordHash.Split(':');
            string hash = parts[0];
            byte[] salt = Convert.FromBase64String(parts[1]);
            string hashPassword = MakeHash(password, salt);
            return hash == hashPassword;
        }
    }
}
