/*
 * Lists the zip archives in the backup folder as BackupFile entries. Each entry holds the file
 * name, the creation time cut to whole seconds, and an absolute download link. The link points at
 * the loopback address and is built from the configured API port plus the file download route.
 */
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Smart.Services.Hardware.Service.Backup.Model;
using Norlerex.Smart.WebApi.Domain.Service.Backup.FileDownload.Api;
using Norlerex.Smart.WebApi.Infrastructure.Configuration.AppSettings;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Service.Backup.Backups.Api;

[ApiController]
[Route("/api/v1.0/service/backup")]
public sealed class BackupsController : ControllerBase
{
    private readonly IFileSystem FileSystem;
    private readonly IAppSettingsConfiguration ConfigurationService;

    public BackupsController(IFileSystem fileSystem, IAppSettingsConfiguration configurationService)
    {
        FileSystem = fileSystem;
        ConfigurationService = configurationService;
    }

    [HttpGet]
    public IActionResult Get()
    {
        var backupFolderPath = FileAccessWrapper.GetExistingDirectoryPathForBackups();

        var filePaths = ListAllFilesInDirectory(backupFolderPath);
        return Ok(filePaths);
    }

    /// <summary>
    /// Only files matching *.zip are included. The list keeps the order EnumerateFiles yields, with
    /// no sorting.
    /// </summary>
    private List<BackupFile> ListAllFilesInDirectory(string backupFolderPath)
    {
        var filePaths = FileSystem.Directory
            .EnumerateFiles(backupFolderPath, "*.zip");
        var backupFilesInFolder = new List<BackupFile>();
        var urlPrefix = CreateUrlPrefix();

        foreach (var filePath in filePaths)
        {
            var file = FileSystem.FileInfo.FromFileName(filePath);
            var fileName = file.Name;
            var date = file.CreationTime;

            var backupFile = new BackupFile
            {
                DateTime = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second),
                Name = fileName,
                Url = new Uri(urlPrefix.AbsoluteUri + fileName, UriKind.Absolute)
            };
            backupFilesInFolder.Add(backupFile);
        }

        return backupFilesInFolder;
    }

    private Uri CreateUrlPrefix()
    {
        return new Uri(
            $"http://127.0.0.1:{ConfigurationService.ApiHttpPort}" +
            $"{FileDownloadController.FileDownloadUrl}", UriKind.RelativeOrAbsolute);
    }
}
