/*
 * Creates a new database backup on POST and returns its name, time and download link. Before
 * creating it, old backups are pruned oldest first by creation time when the folder already holds
 * five or more zip files or the drive has under 2000 MB free. The zip itself is written by
 * BackupFileCreator, and the link points at FileDownloadController on port 8081.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Pks.Services.Hardware.Service.Backup.Model;
using Norlerex.Pks.WebApi.Domain.Service.Backup.FileDownload.Api;
using Norlerex.Pks.WebApi.Domain.Service.Backup.Download.Infrastructure;
using Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.Network;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Service.Backup.Download.Api
{
    [ApiController]
    [Route("/api/v1.0/service/backup/download")]
    public sealed class DownloadController : ControllerBase
    {
        private const int MaximumBackupFiles = 5;
        private readonly BackupFileCreator BackupFileCreator;
        private readonly IDateTimeProvider DateTimeProvider;
        private readonly IFileSystem FileSystem;
        private const int MinimumRequiredDiskSpaceInMegabyte = 2000;

        public DownloadController(BackupFileCreator backupFileCreator, IDateTimeProvider dateTimeProvider, IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
            DateTimeProvider = dateTimeProvider;
            BackupFileCreator = backupFileCreator;
        }

        [HttpPost]
        public IActionResult Post()
        {
            var backupFolderPath = FileAccessWrapper.GetExistingDirectoryPathForBackups();

            // Pruning runs before the new zip is written, so the new file is never deleted and
            // space is freed for it.
            DeleteOldBackupsIfNeeded(backupFolderPath);

            string outputZipFileName = BackupFileCreator.CreateBackupFromDatabaseFile();
            BackupFile backupFile = BackupFileResult(outputZipFileName);

            return Ok(backupFile);
        }

        private void DeleteOldBackupsIfNeeded(string backupFolderPath)
        {
            List<string> filePathsInBackupDirectory = FileSystem.Directory.EnumerateFiles(backupFolderPath, "*.zip").ToList();
            // Both conditions must hold to skip pruning; with four zips and 3000 MB free, nothing
            // is deleted.
            if (HasEnoughSpaceLeft() && filePathsInBackupDirectory.Count < MaximumBackupFiles)
                return;

            List<KeyValuePair<string, System.DateTime>>
                filesWithDates = filePathsInBackupDirectory
                    .ToDictionary(filePath => filePath, filePath => FileSystem.FileInfo.FromFileName(filePath).CreationTime).ToList();

            // Sorted ascending by creation time, so the oldest file is deleted first.
            filesWithDates.Sort((pair1, pair2) => pair1.Value.CompareTo(pair2.Value));

            // Space is checked after each deletion, so with enough space the loop stops after one
            // file and five zips become four before the new one is added. If space stays short,
            // every zip may be deleted.
            foreach (KeyValuePair<string, System.DateTime> file in filesWithDates)
            {
                FileSystem.File.Delete(file.Key);
                if (HasEnoughSpaceLeft())
                    return;
            }
        }

        private static bool HasEnoughSpaceLeft()
        {
            // Measures the drive holding the folder from GetExistingDirectoryPathFor().
            var driveInfo = new DriveInfo(FileAccessWrapper.GetExistingDirectoryPathFor());
            long availableSpace = driveInfo.AvailableFreeSpace;
            // Integer division rounds down, so 2,097,151,999 bytes gives 1999 MB, which is below
            // the limit.
            var availableSpaceTotalMb = availableSpace / 1024 / 1024;
            if (availableSpaceTotalMb < MinimumRequiredDiskSpaceInMegabyte)
            {
                return false;
            }

            return true;
        }

        private BackupFile BackupFileResult(string outputZipFileName)
        {
            // The reported time is the provider's current time, not a value read from the file.
            var currentNetworkSettings = new CurrentNetworkSettings().GetCurrentSettings();

            return new BackupFile
            {
                DateTime = DateTimeProvider.CurrentDateTime,
                Name = outputZipFileName,
                Url = $"http://{currentNetworkSettings.IpAddress}:8081{FileDownloadController.FileDownloadUrl}{outputZipFileName}"
            };
        }
    }
}
