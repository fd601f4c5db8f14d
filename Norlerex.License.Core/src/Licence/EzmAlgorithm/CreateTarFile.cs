/*
 * Builds a gzip-compressed tar archive from a template by patching its bytes in place: the entry
 * name at offset 7, the unlock key at offset 512, and then the header checksum. The checksum must
 * come last because it sums the name bytes. The result is compressed into a temporary file, read
 * back and the file deleted. The caller's template array itself is changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Norlerex.License.Core.Services.Licence.EzmAlgorithm
{
    public static class CreateTarFile
    {
        private const int CheckSumOffset = 148;
        private const int TarHeaderSize = 512;
        private const int HeaderStructSize = 500;
        private const int CheckSumLength = 8;
        private const int NameStartOffset = 7;
        private const int NameSize = 100;

        public static byte[] TarCreateFromStream(byte[] templateFile, string unlockKey, string licenseFileName)
        {
            var tempFileName = Path.GetTempFileName();
            // Both usings close here, so gzip's trailer is flushed into the file before
            // ReadAllBytes runs.
            using (var memoryStream = new FileStream(tempFileName, FileMode.Create, FileAccess.ReadWrite))
            using (var gzipStream = new GZipStream(memoryStream, CompressionLevel.Fastest))
            {
                UpdateLicenseFilenameInByteArray(templateFile, licenseFileName);
                UpdateUnlockKeyInByteArray(templateFile, unlockKey);
                UpdateCheckSumOfByteArray(templateFile);

                gzipStream.Write(templateFile, 0, templateFile.Length);
            }

            var bytes = File.ReadAllBytes(tempFileName);
            File.Delete(tempFileName);

            return bytes;
        }

        /// <summary>
        /// Bytes 7 to 99 are zeroed first so that no remnant of the template's name stays; a name
        /// longer than 93 ASCII bytes runs past that region.
        /// </summary>
        private static void UpdateLicenseFilenameInByteArray(byte[] templateFile, string licenseFileName)
        {
            ClearFileNameInTemplate(templateFile);

            var licenseFileNameBytes = Encoding.ASCII.GetBytes(licenseFileName);
            Array.Copy(licenseFileNameBytes, 0, templateFile, NameStartOffset, licenseFileNameBytes.Length);
        }

        private static void ClearFileNameInTemplate(byte[] templateFile)
        {
            var templateLicenseFilenameSizeAndOffset = NameSize - NameStartOffset;
            Array.Clear(templateFile, NameStartOffset, templateLicenseFilenameSizeAndOffset);
        }

        /// <summary>
        /// MemoryStream writes straight into this array and cannot grow, so the key lands at byte
        /// 512, and a key running past the array end makes Write throw.
        /// </summary>
        private static void UpdateUnlockKeyInByteArray(byte[] bytes, string unlockKey)
        {
            using (var stream = new MemoryStream(bytes))
            {
                Convert.ToInt32(stream.Seek(TarHeaderSize, SeekOrigin.Begin));
                var bytesFromKey = Encoding.ASCII.GetBytes(unlockKey);
                stream.Write(bytesFromKey, 0, bytesFromKey.Length);
            }
        }

        private static void UpdateCheckSumOfByteArray(byte[] bytes)
        {
            var array = (from b in bytes select b).Take(HeaderStructSize);

            var checkSum = MakeCheckSumOfHeader(array.ToArray());

            var indizes = CheckSumOffset;
            var index = indizes;
            for (var i = 0; i < CheckSumLength; i++)
                bytes[indizes++] = 32;

            GetCheckSumOctalBytes(checkSum, bytes, index, CheckSumLength);
        }

        /// <summary>
        /// Bytes 148 to 155 count as eight spaces, as in the tar checksum rule; a header that is
        /// zero everywhere else sums to 8 × 32 = 256. Only the first 500 bytes are passed in.
        /// </summary>
        private static int MakeCheckSumOfHeader(IReadOnlyList<byte> buffer)
        {
            var unsigned_chksum = 0;
            for (var i = 0; i < CheckSumOffset; i++)
                unsigned_chksum += buffer[i];
            for (var i = 0; i < CheckSumLength; i++)
                unsigned_chksum += ' ';
            for (var i = CheckSumOffset + 8; i < buffer.Count; i++)
                unsigned_chksum += buffer[i];
            return unsigned_chksum;
        }
        
        private static void GetCheckSumOctalBytes(long value, byte[] buffer, int offset, int length)
        {
            GetOctalBytes(value, buffer, offset, length - 1);
        }

        /// <summary>
        /// Fills length bytes: the last is NUL, the first is a space, and the ones between hold the
        /// leading octal digits. At offset 148 with length 7, a sum of 5000 (octal 11610) gives '
        /// 11610' plus NUL, and byte 155 keeps its earlier space. Fewer than five digits throw,
        /// more keep only the first five, and zero leaves spaces.
        /// </summary>
        private static void GetOctalBytes(long value, IList<byte> buffer, int offset, int length)
        {
            var num = length - 1;
            buffer[offset + num] = 0;
            num--;
            if (value > 0L)
            {
                var bytes = Encoding.ASCII.GetBytes(Convert.ToString(value, 8));
                for (; num > 0; num--)
                    buffer[offset + num] = bytes[num - 1];
            }
            for (; num >= 0; num--)
                buffer[offset + num] = 32;
        }
    }
}
