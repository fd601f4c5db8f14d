/*
 * Writes a password-protected zip holding the database file into the backup folder and returns
 * only the zip's file name. The stream is configured first, then one entry is opened for the
 * database, its bytes are copied in, and Finish completes the archive. The entry must be put
 * before any data is written to the stream.
 */
using System;
using System.Globalization;
using System.IO;
using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Pks.WebApi.Resources;
using ICSharpCode.SharpZipLib.Zip;

namespace Norlerex.Pks.WebApi.Domain.Service.Backup.Download.Infrastructure
{
    public class BackupFileCreator
    {
        /// <summary>
        /// Returns the name without its folder, and callers append it to the download route.
        /// </summary>
        public virtual string CreateBackupFromDatabaseFile()
        {
            string outputZipFilePath = OutputZipFilePath();
            string databaseFilePath = Path.Combine(FileAccessWrapper.GetExistingDirectoryPathFor(), FileAccessWrapper.DatabaseFileName);

            using (ZipOutputStream outputStream = new ZipOutputStream(File.Create(outputZipFilePath)))
            {
                SetGeneralZipSettings(outputStream);
                CreateEntryFromDatabaseFile(databaseFilePath, outputStream);
                AppendDatabaseFileDataToZip(databaseFilePath, outputStream);

                outputStream.Finish();
                outputStream.Close();
            }

            return Path.GetFileName(outputZipFilePath);
        }

        private static string OutputZipFilePath()
        {
            var backupFolderPath = FileAccessWrapper.GetExistingDirectoryPathForBackups();
            // Produces names of the form pks_backup_yyyyMMdd_HHmmss.zip with month and day padded
            // to two digits, so March 7 yields 0307. DateTime.Now is read separately for each
            // part.
            return Path.Combine(backupFolderPath, string.Format("pks_backup_{0}", DateTime.Now.Year)
                                                                   + DateTime.Now.Month.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0')
                                                                   + DateTime.Now.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0')
                                                                   + "_"
                                                                   + $"{DateTime.Now:HHmmss}.zip");
        }

        private static void SetGeneralZipSettings(ZipOutputStream outputStream)
        {
            // Level 0 stores the data without compression.
            outputStream.SetLevel(0);
            // SharpZipLib applies the password to entries put after it is set, so this must run
            // before CreateEntryFromDatabaseFile.
            outputStream.Password = ApiResources.BackupFileZipPassword;
        }

        private static void CreateEntryFromDatabaseFile(string databaseFilePath, ZipOutputStream outputStream)
        {
            ZipEntry outputEntry = new ZipEntry(Path.GetFileName(databaseFilePath));
            // The entry carries the backup time, not the database file's own modification time.
            outputEntry.DateTime = DateTime.Now;
            outputStream.PutNextEntry(outputEntry);
        }

        private static void AppendDatabaseFileDataToZip(string databaseFilePath, ZipOutputStream outputStream)
        {
            using (FileStream reader = File.OpenRead(databaseFilePath))
            {
                int bytesRead;
                byte[] buffer = new byte[4096];
                do
                {
                    // The last pass reads 0 bytes, writes nothing and ends the loop. Copying in
                    // 4096-byte chunks avoids loading the whole database into memory.
                    bytesRead = reader.Read(buffer, 0, buffer.Length);
                    outputStream.Write(buffer, 0, bytesRead);
                } while (bytesRead > 0);
            }
        }
    }
}
