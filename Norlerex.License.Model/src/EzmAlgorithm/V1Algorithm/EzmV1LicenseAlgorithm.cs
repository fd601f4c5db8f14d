/*
 * Generates, decodes and checks V1 licence keys. A key hides its payload characters as a chain:
 * each pointer character gives the index of the next payload character, and the following pointer
 * sits right after that payload. ReadMac walks the chain, and CreateReleaseKey lays it out at
 * randomly ordered even positions. The 13th payload character holds the feature id, with 15 added
 * in a request key, and release keys add two checksum characters. VerifyLicense compares a decoded
 * request and release pair, and CheckRelockKey tests a relock key by digit-wise sum.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Norlerex.License.Model.EzmAlgorithm.Services;
using Norlerex.License.Model.Exceptions;

namespace Norlerex.License.Model.EzmAlgorithm.V1Algorithm
{
    public sealed class EzmV1LicenseAlgorithm : IEzmV1LicenseAlgorithm
    {
        private readonly EzmLicenseV1Format LicenseV1Format = new();

        private readonly RandomNumberCreatorV1 RandomNumberCreator = new();

        public string GenerateLicense(string requestKey, int featureId)
        {
            // Dashes are removed before any reading, so pointer indexes and the checksum both
            // apply to the bare 32-character form.
            string requestKeyWithoutDashes = requestKey.Replace("-", "");
            char[] macadr = new char[15];
            if (!ReadMac(requestKeyWithoutDashes, macadr))
            {
                throw new VerifyLicenceFailedException("Invalid Request-Key");
            }

            // A request key holds featureId + 15, so feature 3 expects 'J' (18). Ids outside 0 to
            // 16 yield no key, because IntToChar32 throws ArgumentException outside 0–31.
            if (macadr[12] != Base32Num.IntToChar32(featureId + 15))
            {
                throw new VerifyLicenceFailedException("Invalid unique feature id");
            }

            // Overwriting that slot with the bare id is what makes the result read as a release
            // key.
            AppendFeatureId(featureId, macadr);
            AppendCheckSum(requestKeyWithoutDashes, macadr);
            string lic = CreateReleaseKey(macadr);
            return LicenseV1Format.GroupKey(lic);
        }

        public LicenseDetails GetLicenseDetails(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new LicenceInvalidException("Key Invalid: Key is Empty or null.");
            }

            string keyWithoutDashes = key.Replace("-", "");
            LicenseDetails details = new();
            char[] mac = new char[15];
            if (ReadMac(keyWithoutDashes, mac))
            {
                StringBuilder hardwareId = new();
                int i;
                for (i = 0; i < 12; i += 2)
                {
                    // Each payload character carries one nibble, and the byte is inverted: '1','1'
                    // give 0, shown as "FF", while 'G','G' give 255, shown as "00".
                    int c = Base32Num.Char32ToInt(mac[i]) * 16 + Base32Num.Char32ToInt(mac[i + 1]);
                    hardwareId.Append((255 - c).ToString("X2", CultureInfo.InvariantCulture));
                }

                details.HardwareId = hardwareId.ToString();
                int x = Base32Num.Char32ToInt(mac[i]);
                // Values above 15 mark a request key with 15 added: 'J' (18) is a request for
                // feature 3, while '4' (3) is a release for feature 3.
                if (x > 15)
                {
                    x -= 15;
                    details.KeyType = AppLicenseKeyType.RequestKey;
                }
                else
                {
                    details.KeyType = AppLicenseKeyType.ReleaseKey;
                }

                details.LicenseNumber = x;
            }
            else
            {
                throw new LicenceInvalidException("Key invalid: Mac could not be read from key.");
            }

            details.HardwareType = AppHardwareType.Mac;
            details.LicensePattern = AppLicencePattern.Activation;
            details.ExpirationDate = DateTime.MaxValue;
            return details;
        }

        public ushort VerifyLicense(string requestKey, string releaseKey, int uniqueId)
        {
            // Codes match LicenseResultMessages: 10 error, 4 hardware, 8 code mismatch, 3 key
            // type, 0 OK. An unreadable key throws from GetLicenseDetails instead of returning a
            // code.
            if (string.IsNullOrEmpty(requestKey) || string.IsNullOrEmpty(releaseKey))
            {
                return 10;
            }

            LicenseDetails requestDetails = GetLicenseDetails(requestKey);
            LicenseDetails releaseDetails = GetLicenseDetails(releaseKey);
            if (requestDetails.HardwareId != releaseDetails.HardwareId)
            {
                return 4;
            }

            if (requestDetails.LicenseNumber != uniqueId || releaseDetails.LicenseNumber != uniqueId)
            {
                return 8;
            }

            return requestDetails.KeyType != AppLicenseKeyType.RequestKey ||
                   releaseDetails.KeyType != AppLicenseKeyType.ReleaseKey
                ? (ushort)3
                : (ushort)0;
        }

        private static void AppendFeatureId(int featureId, char[] trafo)
        {
            trafo[12] = Base32Num.IntToChar32(featureId);
        }

        private static void AppendCheckSum(string requestKey, IList<char> trafo)
        {
            int checksum = ComputeChecksum(requestKey);
            // For ASCII keys the XOR of character codes stays below 128, so it fits in two hex
            // digits. A single digit is padded, so 0x5 becomes "05" and is encoded as '1' and '6'.
            string checksumString = checksum.ToString("X", CultureInfo.InvariantCulture)
                .ToUpper(CultureInfo.InvariantCulture);
            if (1 == checksumString.Length)
            {
                checksumString = "0" + checksumString;
            }

            trafo[13] = Base32Num.IntToChar32(Base32Num.Digit(checksumString.ElementAt(0), 16));
            trafo[14] = Base32Num.IntToChar32(Base32Num.Digit(checksumString.ElementAt(1), 16));
        }

        public bool CheckRelockKey(string requestKey, string releaseKey, string relockKey)
        {
            char[] reqPure = new char[32];
            char[] rnbPure = new char[32];
            char[] relPure = new char[32];
            char[] summe = new char[32];

            if (!CheckKeySize(requestKey, reqPure))
            {
                return false;
            }

            if (!CheckKeySize(releaseKey, rnbPure))
            {
                return false;
            }

            if (!CheckKeySize(relockKey, relPure))
            {
                return false;
            }

            // Each relock character must be the mod-32 sum of the request and release digits at
            // that position, so 'W' (31) plus '2' (1) gives 0, written as '1'.
            for (int cnt1 = 0; cnt1 < 32; cnt1++)
            {
                summe[cnt1] = Base32Num.IntToChar32((Base32Num.Char32ToInt(reqPure[cnt1]) +
                                                     Base32Num.Char32ToInt(rnbPure[cnt1])) % 32);
            }

            return new string(summe).Equals(new string(relPure), StringComparison.InvariantCulture);
        }

        private static bool CheckKeySize(string requestKey, IList<char> pureReq)
        {
            // Keeps only alphabet characters, so dashes are skipped; the key is accepted only when
            // exactly 32 remain.
            int nb = 0;
            for (int i = 0; i < requestKey.Length; i++)
            {
                if (Base32Num.IsDigit(requestKey.ElementAt(i)))
                {
                    pureReq[nb++] = requestKey.ElementAt(i);
                }
            }

            if (32 != nb)
            {
                return false;
            }

            return true;
        }

        private static bool ReadMac(string key, IList<char> mac)
        {
            // Walks the chain: the character at pos names the index c of the next payload
            // character, and the next pointer sits at c + 1. CreateReleaseKey puts payload only at
            // even indexes 2–30, so pointers land on odd ones.
            if (key.Length < 32)
            {
                return false;
            }

            int pos = 0;
            for (int i = 0; i < 13; i++)
            {
                int c = Base32Num.Char32ToInt(key.ElementAt(pos));
                if (c >= 32)
                {
                    return false;
                }

                mac[i] = key.ElementAt(c);
                pos = c + 1;
            }

            return true;
        }

        private static int ComputeChecksum(string req)
        {
            int retval = 0;
            for (int i = 0; i < req.Length; i++)
            {
                retval ^= req.ElementAt(i);
            }

            return retval;
        }

        private string CreateReleaseKey(IReadOnlyList<char> mac)
        {
            char[] lic = new char[32];

            // A permutation of the even positions 2 to 30. lic[0] points to the first position,
            // and each payload slot's right neighbour points to the next, except the last, whose
            // neighbour stays unset.
            int[] num = RandomNumberCreator.CreateRandomNumberList();
            lic[0] = Base32Num.IntToChar32(num[0]);
            for (int i = 0; i < 15; i++)
            {
                lic[num[i]] = mac[i];
                if (i < 14)
                {
                    lic[num[i] + 1] = Base32Num.IntToChar32(num[i + 1]);
                }
            }

            // Index 1 and the slot after the last payload are still '\0' here; they get random
            // alphabet characters, which ReadMac never reads.
            for (int i = 0; i < lic.Length; i++)
            {
                if (lic[i] == 0)
                {
                    lic[i] = Base32Num.IntToChar32(RandomNumberGenerator.GetInt32(32));
                }
            }

            return new string(lic);
        }
    }
}
