using System;
using System.Collections.Generic;
using System.Text;

namespace Norlerex.DCON.Server.Utilities
{
    /// <summary>
    /// A PLC ARRAY [..] OF STRING(255): a fixed number of 256-byte fields, each NUL-terminated.
    /// </summary>
    public class AdsBinaryStringArray
    {
        public const int StringSize = 256;
        private readonly int Length;

        public AdsBinaryStringArray(int length)
        {
            Length = length;
        }

        /// <summary>Puts up to Length strings into their fields; longer strings are cut to 255 bytes.</summary>
        public byte[] GetByteArrayRepresentation(IEnumerable<string> strings)
        {
            var result = new byte[Length * StringSize];
            var index = 0;
            foreach (var text in strings)
            {
                if (index == Length) break;
                var bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
                Array.Copy(bytes, 0, result, index++ * StringSize, Math.Min(bytes.Length, StringSize - 1));
            }

            return result;
        }
    }
}
