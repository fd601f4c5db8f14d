/*
 * Hashes bytes or UTF-8 text with SHA-256 and returns the 32-byte digest as a 44-character Base64
 * string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Norlerex.Core.Base.Utilitites.Hashing
{
    public class HashHelper : IHashHelper
    {
        public string ComputeHash(byte[] fileData)
        {
            using (var mySHA256 = SHA256.Create())
            {
                var hashValue = mySHA256.ComputeHash(fileData);
                return Convert.ToBase64String(hashValue);
            }
        }

        public string ComputeHash(string text)
        {
            // A null text throws ArgumentNullException from the encoder.
            byte[] bytes = new UTF8Encoding().GetBytes(text);
            return ComputeHash(bytes);
        }
    }
}
