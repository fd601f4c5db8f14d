/*
 * Creates a new database backup on POST. It first prunes the oldest zip archives when five or more
 * exist or free space is below 2000 MB. It then has BackupFileCreator write the archive. The
 * response carries the archive name, the current time and a loopback download link built like the
 * backup listing's.
 */
using System;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Smart.Services.Hardware.Service.Backup.Model;
using Norlerex.Smart.WebApi.Domain.Service.Backup.Download.Infrastructure;
using Norlerex.Smart.WebApi.Infrastructure.Configuration.AppSettings;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Service.Backup.Download.Api;

[ApiController]
[Route("/api/v1.0/service/backup/download")]
public sealed class DownloadController : ControllerBase
{
    /// <summary>
    /// Pruning starts once this many archives exist. With five archives and enough disk space, the
    /// oldest is deleted, the space check passes and the loop stops, leaving four before the new
    /// backup is added.
    /// </summary>
    private const int MaximumBackupFiles = 5;
    private const int MinimumRequiredDiskSpaceInMegabyte = 2000;
    private readonly BackupFileCreator BackupFileCreator;

    private readonly IDateTimeProvider DateTimeProvider;
    private readonly IFileSystem FileSystem;
    private readonly IAppSettingsConfiguration ConfigurationService;

    public DownloadController(BackupFileCreator backupFileCreator, IDateTimeProvider dateTimeProvider,
        IFileSystem fileSystem, IAppSettingsConfiguration configurationService)
    {
        FileSystem = fileSystem;
        ConfigurationService = configurationService;
        DateTimeProvider = dateTimeProvider;
        BackupFileCreator = backupFileCreator;
    }

    [HttpPost]
    public IActionResult Post()
    {
        var backupFolderPath = FileAccessWrapper.GetExistingDirectoryPathForBackups();

        DeleteOldBackupsIfNeeded(backupFolderPath);

        var outputZipFileName = BackupFileCreator.CreateBackupFromDatabaseFile();
        var backupFileResult = BackupFileResult(outputZipFileName);

        return Ok(backupFileResult);
    }

    private void DeleteOldBackupsIfNeeded(string backupFolderPath)
    {
        var fileSPaths = FileSystem.Directory.EnumerateFiles(backupFolderPath, "*.zip").ToList();

        // Nothing is deleted when both limits are met. Otherwise archives are removed oldest first
        // by creation time, with free space checked after each deletion. The loop ends when space
        // suffices or every archive is gone.
        if (HasEnoughSpaceLeft() && fileSPaths.Count < MaximumBackupFiles) return;

        var paths = fileSPaths
            .ToDictionary(filePath => filePath,
                filePath => FileSystem.FileInfo.FromFileName(filePath).CreationTime).ToList();
        paths.Sort((pair1, pair2) => pair1.Value.CompareTo(pair2.Value));

        foreach (var pair in paths)
        {
            FileSystem.File.Delete(pair.Key);
            
            if (HasEnoughSpaceLeft()) return;
        }
    }

    private static bool HasEnoughSpaceLeft()
    {
        // Measures the drive holding the directory returned for an empty name. For example,
        // 2,147,483,648 free bytes give 2048 MB and pass, while 1,900,000,000 bytes give 1811 MB
        // by integer division and fail.
        var bytesAvailable = new DriveInfo(FileAccessWrapper.GetExistingDirectoryPathFor("")).AvailableFreeSpace;

        var megaBytesAvailable = bytesAvailable / 1024 / 1024;
        if (megaBytesAvailable < MinimumRequiredDiskSpaceInMegabyte) return false;
        
        return true;
    }

    private BackupFile BackupFileResult(string outputZipFileName)
    {
        var urlPrefix = CreateUrlPrefix();
        return new BackupFile
        {
            DateTime = DateTimeProvider.CurrentDateTime,
            Name = outputZipFileName,
            Url = new Uri(urlPrefix.AbsoluteUri + outputZipFileName, UriKind.Absolute)
        };
    }

    private Uri CreateUrlPrefix()
    {
        return new Uri(
            $"http://127.0.0.1:{ConfigurationService.ApiHttpPort}" +
            $"{FileDownload.Api.FileDownloadController.FileDownloadUrl}", UriKind.RelativeOrAbsolute);
    }
}
