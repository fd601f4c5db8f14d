/*
 * Restores the SQLite database from an uploaded backup: a base64-encoded, password-protected zip
 * is decoded, and its database entry is extracted into a "PksBackup" folder under the system temp
 * path. The live database is then copied to a recovery path, pooled connections are cleared, and
 * the extracted file replaces the live file. Any failure while reading the backup surfaces as an
 * HttpRequestException. The recovery copy stays until DeleteDatabaseRecoveryFile is called.
 */
using System;
using System.IO;
using System.Net.Http;
using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Pks.WebApi.Resources;
using Norlerex.Pks.Services.Hardware.Internal.Backup.Model;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.IO.Abstractions;
using Microsoft.Data.Sqlite;

namespace Norlerex.Pks.WebApi.Domain.Service.Backup.Upload.Infrastructure
{
    public class DatabaseBackupHandler
    {
        private readonly IFileSystem FileSystem;

        public DatabaseBackupHandler(IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
        }     
        
        /// <summary>
        /// The steps run in order: unzip, then back up, then replace. A corrupt upload fails before
        /// the live database is touched, and the recovery copy exists before the original is
        /// deleted.
        /// </summary>
        public virtual void RestoreDatabaseBackupFile(RestorePartsRequested backup)
        {
            var tempBackupUnzipPath = GetTempBackupUnzipPath();

            try
            {
                TryToUnzipBackupInTempPath(backup, tempBackupUnzipPath);
                CreateRecoveryFileFromExistingDatabase();
                MoveDatabaseBackupToDatabasePath(tempBackupUnzipPath);
            }
            finally
            {
                // The finally block runs on success and on failure. After a successful move, the
                // extracted file has already left the folder.
                if (Directory.Exists(tempBackupUnzipPath))
                    FileSystem.Directory.Delete(tempBackupUnzipPath);
            }
        }
        
        public virtual void DeleteDatabaseRecoveryFile()
        {
            // This removes the copy made by CreateRecoveryFileFromExistingDatabase, so call it
            // only once the restored database is accepted.
            FileSystem.File.Delete(FileAccessWrapper.GetRecoveryDatabasePath());
        }

        private static string GetTempBackupUnzipPath()
        {
            var tempPath = Path.GetTempPath();
            var tempBackupUnzipPath = Path.Combine(tempPath, "PksBackup");
                
            // The fixed folder name means repeated restores reuse the same temp directory.
            if (!Directory.Exists(tempBackupUnzipPath))
                Directory.CreateDirectory(tempBackupUnzipPath);
            return tempBackupUnzipPath;
        }

        private void TryToUnzipBackupInTempPath(RestorePartsRequested backup, string tempBackupUnzipPath)
        {
            try
            {
                // A bad base64 string, a wrong zip password, or a missing database entry all throw
                // here. A missing entry makes GetEntry return null, which then fails on
                // entry.Size.
                var decodedByteFile = Convert.FromBase64String(backup.BackupFileBytesString);
                using (var ms = new MemoryStream(decodedByteFile))
                {
                    using (var zip = new ZipFile(ms))
                    {
                        zip.Password = ApiResources.BackupFileZipPassword;
                        // Only the entry named like the live database file is read; other entries
                        // in the zip are ignored.
                        var entry = zip.GetEntry(FileAccessWrapper.DatabaseFileName);
                        var data = new byte[entry.Size];

                        using (var stream = zip.GetInputStream(entry))
                        {
                            using (var memoryStream = new MemoryStream(data))
                            {
                                StreamUtils.Copy(stream, memoryStream, data);
                                FileSystem.File.WriteAllBytes(Path.Combine(tempBackupUnzipPath, FileAccessWrapper.DatabaseFileName), memoryStream.ToArray());
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw new HttpRequestException($"Can not read backup file. Details: {exception}");
            }
        }

        private void CreateRecoveryFileFromExistingDatabase()
        {
            var databasePath = FileAccessWrapper.GetDatabasePath();
            // Passing overwrite: true replaces any recovery file left by an earlier restore.
            FileSystem.File.Copy(databasePath, FileAccessWrapper.GetRecoveryDatabasePath(), overwrite: true);
        }

        private void MoveDatabaseBackupToDatabasePath(string tempBackupUnzipPath)
        {
            var databasePath = FileAccessWrapper.GetDatabasePath();
            // Pooled connections would keep writing to the deleted file.
            SqliteConnection.ClearAllPools();
            // The live file is deleted first because File.Move does not overwrite an existing
            // destination.
            FileSystem.File.Delete(databasePath);
            FileSystem.File.Move(Path.Combine(tempBackupUnzipPath, FileAccessWrapper.DatabaseFileName), databasePath);
        }
    }
}
