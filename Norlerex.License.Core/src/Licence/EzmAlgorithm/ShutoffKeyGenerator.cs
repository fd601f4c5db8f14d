/*
 * Mirrors RequestKeyGenerator for shutoff keys. The native library produces a key for a feature
 * and licence pattern, a raw key can be read from unmanaged memory, and a formatting helper
 * rebuilds dash-separated fields of eight characters.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Norlerex.License.Model;
using Norlerex.License.Model.Exceptions;
using Norlerex.License.Model.Infrastructure;
using LicLibrary = Norlerex.License.LibLicense.License;

namespace Norlerex.License.Core.Services.Licence.EzmAlgorithm
{
    public sealed class ShutoffKeyGenerator
    {
        private const int FieldSize = 8;
        
        public string GenerateShutoffKey(int featureId, AppLicencePattern licencePattern)
        {
            return GenerateNewShutoffKey(featureId,licencePattern);
        }

        /// <summary>
        /// Uses the same platform argument as the request key. A nonzero return code raises
        /// GenerateRequestKeyFailedException, whose message names GenerateShutoffKey.
        /// </summary>
        public string GenerateNewShutoffKey(int featureId, AppLicencePattern licencePattern)
        {
            var unformattedRequestKey = string.Empty;
            ushort result = 1;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                result = LicLibrary.GenerateShutoffKey((ushort)featureId, 5, (ushort)licencePattern,
                    ref unformattedRequestKey);
            }
            else
            {
                result = LicLibrary.GenerateShutoffKey((ushort)featureId, 1, (ushort)licencePattern,
                    ref unformattedRequestKey);
            }

            if (result != 0)
            {
                throw new GenerateRequestKeyFailedException($"GenerateShutoffKey exited with error number {result}.");
            }

            return unformattedRequestKey;
        }

        public static string GetUnformattedShutoffKeyFromPointer(IntPtr shutoffKey)
        {
            var bytesFromPointer = MarshalHelper.GetBytesFromPointer(shutoffKey, 45);
            return Encoding.ASCII.GetString(bytesFromPointer);
        }

        /// <summary>
        /// Input is used as given, with no whitespace removal and no dash check. Each step moves
        /// nine characters, skipping the character after every field and writing a dash in its
        /// place. "AAAAAAAA-BBBBBBBB" comes back unchanged, while "ABCDEFGH12345678" throws
        /// ArgumentOutOfRangeException because Append at offset 9 asks for 8 characters with only 7
        /// left.
        /// </summary>
        public static string PutRequestKeyInRightFormat(string shutoffKeyUnformatted)
        {
            var offset = 0;
            var builder = new StringBuilder();
            while (IsThereAnotherFieldToWrite(shutoffKeyUnformatted, offset))
            {
                builder.Append(shutoffKeyUnformatted, offset, FieldSize);
                offset = GetNewOffset(offset, FieldSize);
                if (IsThereAnotherFieldToWrite(shutoffKeyUnformatted, offset))
                    builder.Append("-");
            }

            return builder.ToString();
            
        }

        private static bool IsThereAnotherFieldToWrite(string shutoffKeyUnformatted, int offset)
        {
            return offset < shutoffKeyUnformatted.Length;
        }
        
        private static int GetNewOffset(int offset, int fieldSize)
        {
            return offset + fieldSize + 1;
        }
    }
}
