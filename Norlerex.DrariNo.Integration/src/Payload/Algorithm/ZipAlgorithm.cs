/*
 * Extracts a password-protected zip archive held in memory into a target directory; by default the
 * archive is the embedded payload resource. ExtractPayload reports true to the optional progress
 * callback, wraps the bytes in a memory stream and awaits ExtractZip. ExtractZip reads the entries
 * one by one inside a task started through Task.Factory.StartNew and writes each file under the
 * target folder. The callback receives false afterwards, even when extraction throws.
 */
using System.IO;
using System.Threading.Tasks;
using Norlerex.DrariNo.Integration.Properties;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;

namespace Norlerex.DrariNo.Integration.Payload.Algorithm
{
    public class ZipAlgorithm: IExtractAlgorithm
    {
        /// <summary>
        /// Can be replaced before ExtractPayload is called to extract a different archive.
        /// </summary>
        public byte[] Payload { get; set; } = Resources.Payload;
        public Action<bool> ReportProgressFunction { get; private set; }
        
        private static string Password => "<payload-archive-password>";

        public void SetProgressFunction(Action<bool> reportProgressFunction)
        {
            ReportProgressFunction = reportProgressFunction;
        }

        public async Task<bool> ExtractPayload(string targetDirectory)
        {
            try
            {
                ReportProgressFunction?.Invoke(true);

                // The using block encloses the await, so the stream stays open until extraction
                // finishes.
                using (var memStream = new MemoryStream(Payload))
                {
                    return await ExtractZip(memStream, targetDirectory);
                }
            }
            finally
            {
                ReportProgressFunction?.Invoke(false);
            }
        }

        private static Task<bool> ExtractZip(Stream inStream, string outFolder)
        {
            return Task.Factory.StartNew(() =>
            {
                using (var zipStream = new ZipInputStream(inStream))
                {
                    zipStream.Password = Password;
                    var entry = zipStream.GetNextEntry();
                    while (entry != null)
                    {
                        var filePath = Path.Combine(outFolder, entry.Name);
                        var fileParent = Path.GetDirectoryName(filePath);
                        // Parent folders are created first. A directory entry such as "docs/" has
                        // an empty file name, so it is skipped once its folder exists.
                        if (fileParent?.Length > 0) Directory.CreateDirectory(fileParent);

                        if (Path.GetFileName(filePath).Length == 0)
                        {
                            entry = zipStream.GetNextEntry();
                            continue;
                        }

                        using (var streamWriter = File.Create(filePath))
                        {
                            var data = new byte[4096];
                            // Copies the current entry's decompressed bytes through a 4096-byte
                            // buffer until that entry ends.
                            StreamUtils.Copy(zipStream, streamWriter, data);
                        }

                        entry = zipStream.GetNextEntry();
                    }
                }

                // Completion always reports true; read or write errors surface as exceptions from
                // the task instead.
                return true;
            });
        }
    }
}
