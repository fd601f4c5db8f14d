/*
 * Answers a GET with every .zip file in the backup folder, listing each one's name, creation time
 * and a download link. The link points at FileDownloadController on this device's current IP
 * address.
 */
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Pks.Services.Hardware.Service.Backup.Model;
using Norlerex.Pks.WebApi.Domain.Service.Backup.FileDownload.Api;
using Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.Network;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Service.Backup.Backups.Api
{
    [ApiController]
    [Route("/api/v1.0/service/backup")]
    public sealed class BackupsController : ControllerBase
    {
        private readonly IFileSystem FileSystem;

        public BackupsController(IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
        }

        [HttpGet]
        public IActionResult Get()
        {
            var backupFolderPath = FileAccessWrapper.GetExistingDirectoryPathForBackups();

            List<BackupFile> backupFileList = ListAllFilesInDirectory(backupFolderPath);

            return Ok(backupFileList);
        }

        private List<BackupFile> ListAllFilesInDirectory(string backupFolderPath)
        {
            // Only the top folder is searched, and only for files ending in .zip.
            var files = FileSystem.Directory.EnumerateFiles(backupFolderPath, "*.zip");

            List<BackupFile> backupFileList = new List<BackupFile>();
            var currentNetworkSettings = new CurrentNetworkSettings().GetCurrentSettings();
            // Built once for all files from port 8081 and the download route; each file name is
            // appended to it below.
            var url = $"http://{currentNetworkSettings.IpAddress}:8081{FileDownloadController.FileDownloadUrl}";
            foreach (var file in files)
            {
                IFileInfo fileInfo = FileSystem.FileInfo.FromFileName(file);
                var fileName = fileInfo.Name;
                DateTime creationDate = fileInfo.CreationTime;
                // Rebuilding the time from its parts drops fractions of a second, so 10:15:30.742
                // becomes 10:15:30.
                var backupFile = new BackupFile { DateTime  = new System.DateTime(creationDate.Year, creationDate.Month, creationDate.Day, creationDate.Hour, creationDate.Minute, creationDate.Second), Name = fileName, Url = url  + fileName};
                backupFileList.Add(backupFile);
            }

            return backupFileList;
        }
    }
}
