/*
 * Writes a password-protected zip holding a copy of the database file into the backup folder and
 * returns the archive's file name. The steps must keep their order: the stream settings are set
 * before the entry is opened, the entry header precedes its data, and Finish completes the archive
 * before the stream closes.
 */
using System;
using System.Globalization;
using System.IO;
using Norlerex.Core.Base.Utilitites.Security.Encryption;
using Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper;
using ICSharpCode.SharpZipLib.Zip;

namespace Norlerex.Smart.WebApi.Domain.Service.Backup.Download.Infrastructure;

public class BackupFileCreator
{
    private readonly IEncryptionProvider EncryptionProvider;

    public BackupFileCreator(IEncryptionProvider encryptionProvider)
    {
        EncryptionProvider = encryptionProvider;
    }

    public virtual string CreateBackupFromDatabaseFile()
    {
        var outputFilePath = OutputZipFilePath();
        var databaseFilePath = FileAccessWrapper.GetDatabasePath();

        using var outputStream = new ZipOutputStream(File.Create(outputFilePath));
        SetGeneralZipSettings(outputStream);
        CreateEntryFromDatabaseFile(databaseFilePath, outputStream);
        AppendDatabaseFileDataToZip(databaseFilePath, outputStream);

        outputStream.Finish();
        outputStream.Close();

        return Path.GetFileName(outputFilePath);
    }

    /// <summary>
    /// Uses local time with the month and day zero-padded, so month 3 and day 5 become 03 and 05,
    /// and the time part is HHmmss, for example 090703. DateTime.Now is read separately for each
    /// part.
    /// </summary>
    private static string OutputZipFilePath()
    {
        var backupDirectoryPath = FileAccessWrapper.GetExistingDirectoryPathForBackups();
        return Path.Combine(
            backupDirectoryPath,
            $"Smart_backup_{DateTime.Now.Year}" +
            $"{DateTime.Now.Month.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0')}" +
            $"{DateTime.Now.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0')}" +
            $"_{DateTime.Now:HHmmss}.zip");
    }

    private void SetGeneralZipSettings(ZipOutputStream outputStream)
    {
        // Level 0 stores the database uncompressed; the password set next makes the entry
        // encrypted.
        outputStream.SetLevel(0);
        outputStream.Password = EncryptionProvider.Decrypt(
            "ENCRYPTED_BACKUP_PASSWORD_PLACEHOLDER");
    }

    private static void CreateEntryFromDatabaseFile(string databaseFilePath, ZipOutputStream outputStream)
    {
        var databaseEntry = new ZipEntry(Path.GetFileName(databaseFilePath));
        databaseEntry.DateTime = DateTime.Now;
        outputStream.PutNextEntry(databaseEntry);
    }

    private static void AppendDatabaseFileDataToZip(string databaseFilePath, Stream outputStream)
    {
        using var fileStream = File.OpenRead(databaseFilePath);
        int count;
        var buffer = new byte[4096];
        // A do-while performs at least one read, so an empty file still passes through once. The
        // last, zero-length read is written too before the loop stops.
        do
        {
            // ReSharper disable once MustUseReturnValue
            count = fileStream.Read(buffer, 0, buffer.Length);
            outputStream.Write(buffer, 0, count);
        } while (count > 0);
    }
}
