/*
 * Builds random strings by picking characters from a caller-supplied map, using a cryptographic
 * random generator.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Norlerex.Core.Base.Utilitites.Security.Password
{
    public class RngPasswordGenerator : IPasswordGenerator
    {
        /// <summary>
        /// Creates an random string with the given length
        /// </summary>
        public string MakePassword(int passwordLength, string characterMap)
        {
            if (characterMap == null)
            {
                throw new ArgumentNullException("characterMap");
            }

            // The map must be non-empty. A zero or negative length simply yields an empty string,
            // since the loop never runs.
            if (characterMap == string.Empty)
            {
                throw new ArgumentException("characterMap");
            }

            var returnValue = new StringBuilder();
            using (var r = RandomNumberGenerator.Create())
            {
                for (var i = 0; i < passwordLength; i++)
                {
                    var uintBuffer = new byte[4];
                    r.GetBytes(uintBuffer);
                    // Four random bytes form an unsigned 32-bit value, which is reduced modulo the
                    // map length to an index. With map "abc" and value 7, 7 % 3 is 1, giving 'b'.
                    var num = BitConverter.ToUInt32(uintBuffer, 0) % characterMap.Length;
                    returnValue.Append(characterMap.Substring((int)num, 1));
                }
            }

            return returnValue.ToString();
        }
    }
}
