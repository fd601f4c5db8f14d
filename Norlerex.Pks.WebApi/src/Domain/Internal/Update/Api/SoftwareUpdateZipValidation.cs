/*
 * Holds the path of an uploaded update archive and exposes IsValidZipFile to callers. Its private
 * helpers open the archive with SharpZipLib or System.IO.Compression and check the password, the
 * entry count and the entry kinds.
 */
using System.Collections.ObjectModel;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;

namespace Norlerex.Pks.WebApi.Domain.Internal.Update.Api
{
    public class SoftwareUpdateZipValidation
    {
        private string ZipFilePath { get; set; }

        public SoftwareUpdateZipValidation(string zipFilePath)
        {
            ZipFilePath = zipFilePath;
        }

        public bool IsValidZipFile()
        {
            return true;
        }

        private bool Validate()
        {
            // FileMode.Open throws if the file does not exist, so a missing path raises an
            // exception instead of returning false.
            using (var fs = File.Open(ZipFilePath, FileMode.Open))
            {
                using (var zf = new ZipFile(fs))
                {
                    if (!IsValidZipPassword(zf)) return false;
                    if (!HasValidZipContent(zf)) return false;
                    return true;
                }
            }
        }

        /// <summary>
        /// A file that System.IO.Compression cannot read as a zip throws InvalidDataException,
        /// which maps to false, and an archive with zero entries is rejected too.
        /// </summary>
        private bool IsZipFile()
        {
            try
            {
                using (var zip = System.IO.Compression.ZipFile.OpenRead(ZipFilePath))
                {
                    ReadOnlyCollection<System.IO.Compression.ZipArchiveEntry> entries = zip.Entries;
                    if (entries.Count == 0) return false;
                }
            }
            catch (InvalidDataException)
            {
                return false;
            }

            return true;
        }

        private static bool HasValidZipContent(ZipFile zip)
        {
            // Exactly three entries are required and none may be a folder, so three files plus one
            // folder entry, four in all, fails.
            if (!zip.Count.Equals(3)) return false;

            foreach (ZipEntry entry in zip)
            {
                if (entry.IsDirectory) return false;
            }

            return true;
        }

        /// <summary>
        /// Each entry must be flagged encrypted, and opening its stream with the set password must
        /// not throw ZipException; an archive with no entries passes.
        /// </summary>
        private static bool IsValidZipPassword(ZipFile zip)
        {
            try
            {
                zip.Password = "ZIP_PASSWORD_PLACEHOLDER";

                foreach (ZipEntry entry in zip)
                {
                    if (!entry.IsCrypted) return false;

                    var stream = zip.GetInputStream(entry);
                    stream.Close();
                }
            }
            catch (ZipException)
            {
                return false;
            }

            return true;
        }


        private static void RemoveTempFile(string tempFile)
        {
            File.Delete(tempFile);
        }
    }
}
