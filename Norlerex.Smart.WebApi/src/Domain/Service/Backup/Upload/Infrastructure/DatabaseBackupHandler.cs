/*
 * Replaces the live database with the one inside an uploaded backup. The Base64 payload is
 * decoded, and the database entry is extracted from the password-protected zip into a Smart folder
 * under the system temp path. Only then is the current database copied to the recovery path and
 * the extracted file moved into place. The temp folder is removed afterwards whether or not these
 * steps succeed.
 */
using System;
using System.IO;
using System.IO.Abstractions;
using System.Net.Http;
using Norlerex.Core.Base.Utilitites.Security.Encryption;
using Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.Services.Hardware.Service.Backup.Model;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace Norlerex.Smart.WebApi.Domain.Service.Backup.Upload.Infrastructure;

public class DatabaseBackupHandler
{
    private readonly IEncryptionProvider EncryptionProvider;
    private readonly IFileSystem FileSystem;

    public DatabaseBackupHandler(IFileSystem fileSystem, IEncryptionProvider encryptionProvider)
    {
        EncryptionProvider = encryptionProvider;
        FileSystem = fileSystem;
    }

    /// <summary>
    /// The recovery copy is made only after extraction succeeds. An unreadable upload therefore
    /// leaves the current database and any existing recovery file untouched.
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
            // After a successful move the folder is empty. After a failure it may still hold the
            // extracted file, which this recursive delete removes.
            if (Directory.Exists(tempBackupUnzipPath)) FileSystem.Directory.Delete(tempBackupUnzipPath, true);
        }
    }

    /// <summary>
    /// UploadController calls this after a completed restore and after a rollback has already used
    /// the recovery copy.
    /// </summary>
    public virtual void DeleteDatabaseRecoveryFile()
    {
        FileSystem.File.Delete(FileAccessWrapper.GetRecoveryDatabasePath());
    }

    private static string GetTempBackupUnzipPath()
    {
        var routeToTempDirectory = Path.GetTempPath();
        var tempBackupUnzipPath = Path.Combine(routeToTempDirectory, "Smart");

        if (!Directory.Exists(tempBackupUnzipPath))
            Directory.CreateDirectory(tempBackupUnzipPath);

        return tempBackupUnzipPath;
    }

    private void TryToUnzipBackupInTempPath(RestorePartsRequested backup, string tempBackupUnzipPath)
    {
        try
        {
            var backupFileBytes = Convert.FromBase64String(backup.BackupFileBytesString);
            using var outputMemStream = new MemoryStream(backupFileBytes);
            using var zipStream = new ZipFile(outputMemStream);
            zipStream.Password = EncryptionProvider.Decrypt(
                "ENCRYPTED_BACKUP_PASSWORD_PLACEHOLDER");
            // The archive must contain an entry named as the database file; any other entries are
            // ignored.
            var zipEntry = zipStream.GetEntry(FileAccessWrapper.DatabaseFileName);
            if (zipEntry == null)
                throw new FileNotFoundException($"{FileAccessWrapper.DatabaseFileName} not found in backup file.");

            using var stream = zipStream.GetInputStream(zipEntry);
            using var databaseFileStream =
                FileSystem.File.Create(Path.Combine(tempBackupUnzipPath, FileAccessWrapper.DatabaseFileName));
            StreamUtils.Copy(stream, databaseFileStream, new byte[4096]);
        }
        catch (Exception exception)
        {
            // Any extraction failure, including bad Base64 or a missing database entry, is
            // rethrown as HttpRequestException carrying the original details.
            throw new HttpRequestException($"Can not read backup file. Details: {exception}");
        }
    }

    private void CreateRecoveryFileFromExistingDatabase()
    {
        var databasePath = FileAccessWrapper.GetDatabasePath();
        FileSystem.File.Copy(databasePath, FileAccessWrapper.GetRecoveryDatabasePath(), true);
    }

    private void MoveDatabaseBackupToDatabasePath(string tempBackupUnzipPath)
    {
        var databasePath = FileAccessWrapper.GetDatabasePath();
        // The existing file is deleted first because File.Move throws when the destination exists.
        // The recovery copy made just before serves as the fallback.
        FileSystem.File.Delete(databasePath);
        FileSystem.File.Move(Path.Combine(tempBackupUnzipPath, FileAccessWrapper.DatabaseFileName), databasePath);
    }
}
