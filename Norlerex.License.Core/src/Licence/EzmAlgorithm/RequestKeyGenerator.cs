/*
 * Obtains a request key for a feature and licence pattern from the native licence library. It also
 * offers helpers that read a raw key from unmanaged memory and that group a key into
 * dash-separated fields of eight characters.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Norlerex.License.Model;
using Norlerex.License.Model.Exceptions;
using Norlerex.License.Model.Infrastructure;
using LicLibrary = Norlerex.License.LibLicense.License;

namespace Norlerex.License.Core.Services.Licence.EzmAlgorithm
{
    public sealed class RequestKeyGenerator
    {
        private const int FieldSize = 8;
        
        public string GenerateRequestKey(int featureId, AppLicencePattern licencePattern)
        {
            return GenerateNewRequestKey(featureId,licencePattern);
        }

        /// <summary>
        /// The library is called with 5 on Linux and 1 on other platforms. A nonzero return code is
        /// raised as GenerateRequestKeyFailedException naming that code; otherwise the key written
        /// into the ref string is returned unchanged.
        /// </summary>
        public string GenerateNewRequestKey(int featureId, AppLicencePattern licencePattern)
        {
            var unformattedRequestKey = string.Empty;
            ushort result = 1;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                result = LicLibrary.GenerateRequestKey((ushort)featureId, 5, (ushort)licencePattern,
                    ref unformattedRequestKey);
            }
            else
            {
                result = LicLibrary.GenerateRequestKey((ushort)featureId, 1, (ushort)licencePattern,
                    ref unformattedRequestKey);
            }
            if (result != 0)
            {
                throw new GenerateRequestKeyFailedException($"GenerateRequestKey exited with error number {result}.");
            }

            return unformattedRequestKey;
        }

        /// <summary>
        /// Takes 45 bytes through MarshalHelper and decodes them as ASCII.
        /// </summary>
        public static string GetUnformattedRequestKeyFromPointer(IntPtr requestKey)
        {
            var bytesFromPointer = MarshalHelper.GetBytesFromPointer(requestKey, 45);
            return Encoding.ASCII.GetString(bytesFromPointer);
        }

        /// <summary>
        /// Whitespace is removed first, and a key that already holds a dash is returned as is;
        /// otherwise "ABCDEFGH12345678" becomes "ABCDEFGH-12345678". The stripped length must be a
        /// multiple of eight, since a shorter last field makes Append throw
        /// ArgumentOutOfRangeException. An empty key gives an empty string.
        /// </summary>
        public static string PutRequestKeyInRightFormat(string requestKeyUnformatted)
        {
            var offset = 0;
            var builder = new StringBuilder();
            var requestKeyWithoutWhitespace =
                new string(requestKeyUnformatted.ToCharArray().Where(c => !Char.IsWhiteSpace(c)).ToArray());
            if (requestKeyWithoutWhitespace.Contains("-"))
            {
                return requestKeyWithoutWhitespace;
            }
            while (IsThereAnotherFieldToWrite(requestKeyWithoutWhitespace, offset))
            {
                builder.Append(requestKeyWithoutWhitespace, offset, FieldSize);
                offset = GetNewOffset(offset, FieldSize);
                if (IsThereAnotherFieldToWrite(requestKeyWithoutWhitespace, offset))
                    builder.Append("-");
            }
            
            return builder.ToString();
        }

        private static bool IsThereAnotherFieldToWrite(string requestKeyUnformatted, int offset)
        {
            return offset < requestKeyUnformatted.Length;
        }

        private static int GetNewOffset(int offset, int fieldSize)
        {
            return offset + fieldSize;
        }
    }
}
