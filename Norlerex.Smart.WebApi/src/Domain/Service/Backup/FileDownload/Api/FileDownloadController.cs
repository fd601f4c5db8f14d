/*
 * Serves one backup archive by name as an application/zip download. The name is checked first and
 * then joined to the backups directory. A rejected name gets a bare 400, and a missing file gets a
 * 400 with a message.
 */
using System;
using System.IO;
using System.IO.Abstractions;
using Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Smart.WebApi.Infrastructure.Validation;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Service.Backup.FileDownload.Api;

[ApiController]
[Route(FileDownloadUrl + "{filename}")]
public sealed class FileDownloadController : ControllerBase
{
    /// <summary>
    /// Public so the listing and backup creation controllers build download links from the same
    /// prefix this controller routes on.
    /// </summary>
    public const string FileDownloadUrl = "/api/v1.0/service/backup/filedownload/";
    private readonly IFileSystem FileSystem;

    public FileDownloadController(IFileSystem fileSystem)
    {
        FileSystem = fileSystem;
    }

    [HttpGet]
    public IActionResult Get(string filename)
    {
        if (!IsFileNameValid(filename)) return BadRequest();

        var backupFolderPath = FileAccessWrapper.GetExistingDirectoryPathFor("backups");
        var filePath = Path.Combine(backupFolderPath, filename);

        if (!FileSystem.File.Exists(filePath))
            return BadRequest(InvalidRequest.IsInvalid("Backup file not found."));

        // ReadAllBytes loads the whole archive into memory before the response is sent.
        return new FileContentResult(FileSystem.File.ReadAllBytes(filePath), "application/zip")
        {
            FileDownloadName = filename
        };
    }

    /// <summary>
    /// After trimming, a name must not start with a dot or tilde, must end in .zip in any letter
    /// case, and must contain no slash or backslash. For example, backup.ZIP passes while ../a.zip
    /// and sub/a.zip fail.
    /// </summary>
    private static bool IsFileNameValid(string filename)
    {
        if (string.IsNullOrEmpty(filename)) return false;

        var trimmedFileName = filename.Trim();

        if (StartsWithInvalidCharacters(trimmedFileName) || !trimmedFileName.EndsWith(".zip", StringComparison.InvariantCultureIgnoreCase)
                                                         || HasSlashes(trimmedFileName))
            return false;

        return true;
    }

    private static bool StartsWithInvalidCharacters(string trimmedFileName)
    {
        return trimmedFileName.StartsWith(".", StringComparison.InvariantCultureIgnoreCase)
               || trimmedFileName.StartsWith("~", StringComparison.InvariantCultureIgnoreCase);
    }

    private static bool HasSlashes(string trimmedFileName)
    {
        return trimmedFileName.StartsWith("/", StringComparison.InvariantCultureIgnoreCase)
               || trimmedFileName.Contains("/", StringComparison.InvariantCultureIgnoreCase)
               || trimmedFileName.Contains(@"\", StringComparison.InvariantCultureIgnoreCase);
    }
}
