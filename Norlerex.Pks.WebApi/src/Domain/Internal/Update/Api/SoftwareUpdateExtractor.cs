/*
 * Unpacks an uploaded update archive in two stages under a software-update directory. First the
 * update and updater folders are deleted and recreated. Next every entry of the password-protected
 * outer archive is written into update/. Then the inner Update.zip found there is opened, and only
 * its entries under "updater/" are written beneath the root, which places them in updater/.
 * Entries whose resolved path falls outside the target directory are skipped, and the uploaded
 * archive is deleted at the end.
 */
using System.IO;

using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace Norlerex.Pks.WebApi.Domain.Internal.Update.Api
{
    public class SoftwareUpdateExtractor
    {
        /// <summary>
        /// UpdateDirectory and UpdaterDirectory are built by plain string concatenation onto the
        /// root, so they rely on the root path ending in a separator.
        /// </summary>
        private readonly string UpdateDirectory;

        private readonly string UpdaterDirectory;

        private readonly string RootSoftwareUpdateDirectory;

        public SoftwareUpdateExtractor()
        {
            RootSoftwareUpdateDirectory = FileAccessWrapper.GetExistingDirectoryPathFor("software-update/", false);

            UpdateDirectory = RootSoftwareUpdateDirectory + "update/";

            UpdaterDirectory = RootSoftwareUpdateDirectory + "updater/";
        }

        /// <summary>
        /// The temp archive is deleted only after extraction finishes; an exception during
        /// extraction leaves it in place.
        /// </summary>
        public void ExtractUpdateFile(string zipFilePath)
        {
            ExtractUpdater(zipFilePath);

            RemoveTempZipFile(zipFilePath);
        }

        private static void RemoveTempZipFile(string zipFilePath)
        {
            if (File.Exists(zipFilePath)) File.Delete(zipFilePath);
        }

        /// <summary>
        /// Both paths are resolved to full form and compared ordinally by prefix. The separator is
        /// appended so that base "/x/update" becomes "/x/update/" and "/x/update2/f" is rejected.
        /// An entry such as "../f" resolves to the parent directory and also fails the check.
        /// </summary>
        private static bool IsInsideDirectory(string baseDirectory, string path)
        {
            var fullBase = Path.GetFullPath(baseDirectory);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar))
            {
                fullBase += Path.DirectorySeparatorChar;
            }

            return Path.GetFullPath(path).StartsWith(fullBase, System.StringComparison.Ordinal);
        }

        /// <summary>
        /// Deleting recursively and recreating gives an empty folder, so files from an earlier
        /// update cannot mix with the new ones.
        /// </summary>
        private static void RemoveContentOfFoler(string path)
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);

            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// The order matters: the inner Update.zip is read from UpdateDirectory, so ExtractUpdate
        /// must finish before ExtractInnerUpdateUpdater runs.
        /// </summary>
        private void ExtractUpdater(string zipFilePath)
        {
            RemoveContentOfFoler(UpdateDirectory);
            RemoveContentOfFoler(UpdaterDirectory);

            System.Console.WriteLine("Extract Update");
            ExtractUpdate(zipFilePath);
            System.Console.WriteLine("Extract Updater");
            ExtractInnerUpdateUpdater();
            System.Console.WriteLine("DONE");
        }

        private void ExtractInnerUpdateUpdater()
        {
            // this is the inner Update.zip 
            var innerUpdateZip = Path.Combine(UpdateDirectory, "Update.zip");

            using (var fs = File.Open(innerUpdateZip, FileMode.Open))
            {
                using (var zf = new ZipFile(fs))
                {
                    foreach (ZipEntry zipEntry in zf)
                    {
                        // Only entries under "updater/" are kept; combined with the root,
                        // "updater/x" lands in UpdaterDirectory, where SoftwareUpdateStarter looks
                        // for the executable.
                        if (!zipEntry.Name.StartsWith("updater/", System.StringComparison.InvariantCulture))
                        {
                            continue;
                        }

                        if (!IsInsideDirectory(RootSoftwareUpdateDirectory, Path.Combine(RootSoftwareUpdateDirectory, zipEntry.Name)))
                        {
                            continue;
                        }

                        if (zipEntry.IsDirectory)
                        {
                            // Directory entries are created explicitly so that later file entries
                            // beneath them have an existing parent.
                            Directory.CreateDirectory(RootSoftwareUpdateDirectory + zipEntry.Name);
                        }
                        else
                        {
                            var entryFileName = Path.Combine(RootSoftwareUpdateDirectory, zipEntry.Name);
                            var buffer = new byte[4096 * 10];
                            using (var zipStream = zf.GetInputStream(zipEntry))
                            using (var fsOutput = File.Create(entryFileName))
                            {
                                StreamUtils.Copy(zipStream, fsOutput, buffer);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every entry is written with File.Create into UpdateDirectory, and the password is set
        /// before any entry stream is opened.
        /// </summary>
        private void ExtractUpdate(string zipFilePath)
        {
            using (var fs = File.Open(zipFilePath, FileMode.Open))
            {
                using (var zf = new ZipFile(fs))
                {
                    zf.Password = "ZIP_PASSWORD_PLACEHOLDER";
                    foreach (ZipEntry zipEntry in zf)
                    {
                        var entryFileName = Path.Combine(UpdateDirectory, zipEntry.Name);

                        if (!IsInsideDirectory(UpdateDirectory, entryFileName))
                        {
                            continue;
                        }

                        var buffer = new byte[4096 * 10];
                        using (var zipStream = zf.GetInputStream(zipEntry))
                        using (var fsOutput = File.Create(entryFileName))
                        {
                            StreamUtils.Copy(zipStream, fsOutput, buffer);
                        }
                    }
                }
            }
        }
    }
}
