// Managed replacement for the missing native licence library that RequestKeyGenerator and
// ShutoffKeyGenerator call. It makes keys in the V1 layout that EzmV1LicenseAlgorithm reads; it
// never makes a release (unlock) key.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Norlerex.License.Model.EzmAlgorithm.Services;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;

namespace Norlerex.License.LibLicense
{
    public static class License
    {
        private const ushort WrongLicenseNumber = 1;
        private const ushort HardwareIdNotValid = 5;

        /// <summary>
        /// Returns 0 and the key, or a code of LicenseResultMessages: 1 for feature 0, 5 when this
        /// machine has no network adapter address. A V1 key holds features 1-16; a larger feature
        /// (e.g. 251) gets the highest request marker, so no release key can ever verify against it.
        /// </summary>
        public static ushort GenerateRequestKey(ushort feature, ushort hardwareType, ushort pattern, ref string key)
        {
            if (feature < 1)
            {
                return WrongLicenseNumber;
            }

            byte[] hardwareId = ReadHardwareId();
            if (hardwareId == null)
            {
                return HardwareIdNotValid;
            }

            key = CreateKey(hardwareId, Math.Min((int)feature, 16) + V1AlgorithmConstants.OffsetForFeatureId);
            return 0;
        }

        /// <summary>
        /// A shutoff key is a new request key of this machine for the feature, so it fits the
        /// licence's release key like the request key does.
        /// </summary>
        public static ushort GenerateShutoffKey(ushort feature, ushort hardwareType, ushort pattern, ref string key)
        {
            return GenerateRequestKey(feature, hardwareType, pattern, ref key);
        }

        /// <summary>
        /// The address of the first running network adapter, by name. Keys of this kind always
        /// carry an adapter address (AppHardwareType.Mac), whichever hardware type is asked for.
        /// </summary>
        private static byte[] ReadHardwareId()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up)
                .OrderBy(n => n.Name, StringComparer.Ordinal)
                .Select(n => n.GetPhysicalAddress().GetAddressBytes())
                .FirstOrDefault(a => a.Length == 6 && a.Any(b => b != 0));
        }

        /// <summary>
        /// Each hardware byte b is stored as the two digits of 255 - b, then the marked feature and
        /// a checksum of those 13 digits; the 15 digits are chained over the key as
        /// EzmV1LicenseAlgorithm reads them.
        /// </summary>
        private static string CreateKey(byte[] hardwareId, int markedFeature)
        {
            char[] digits = new char[15];
            for (int i = 0; i < 6; i++)
            {
                digits[2 * i] = Base32Num.IntToChar32((255 - hardwareId[i]) / 16);
                digits[2 * i + 1] = Base32Num.IntToChar32((255 - hardwareId[i]) % 16);
            }

            digits[12] = Base32Num.IntToChar32(markedFeature);
            int checksum = digits.Take(13).Aggregate(0, (sum, c) => sum ^ c);
            digits[13] = Base32Num.IntToChar32(checksum / 16 % 16);
            digits[14] = Base32Num.IntToChar32(checksum % 16);

            char[] key = new char[V1AlgorithmConstants.KeySize];
            int[] slots = new RandomNumberCreatorV1().CreateRandomNumberList();
            key[0] = Base32Num.IntToChar32(slots[0]);
            for (int i = 0; i < 15; i++)
            {
                key[slots[i]] = digits[i];
                if (i < 14)
                {
                    key[slots[i] + 1] = Base32Num.IntToChar32(slots[i + 1]);
                }
            }

            for (int i = 0; i < key.Length; i++)
            {
                if (key[i] == 0)
                {
                    key[i] = Base32Num.IntToChar32(RandomNumberGenerator.GetInt32(32));
                }
            }

            return new EzmLicenseV1Format().GroupKey(new string(key));
        }
    }
}
