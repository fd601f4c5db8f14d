/*
 * Serves one backup zip by name from the backups folder as a download, after checking that the
 * name is a plain zip file name that cannot point outside that folder.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Abstractions;
using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Pks.WebApi.Infrastructure.Validation;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Service.Backup.FileDownload.Api
{
    [ApiController]
    [Route("/api/v1.0/service/backup/filedownload/{filename}")]
    public sealed class FileDownloadController : ControllerBase
    {
        /// <summary>
        /// Matches the route's prefix, and other controllers append a file name to it to build
        /// links here.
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
            if (!IsFileNameValid(filename))
                return BadRequest();

            string backupsDirectoryPath = FileAccessWrapper.GetExistingDirectoryPathFor("backups");
            string backupsDirectoryFilePath = Path.Combine(backupsDirectoryPath, filename);

            // A valid name with no such file also answers 400, with a message.
            if (!FileSystem.File.Exists(backupsDirectoryFilePath))
                return BadRequest(InvalidRequest.IsInvalid("Backup file not found."));

            // The whole file is loaded into memory before it is sent.
            byte[] backupAsByteArray = FileSystem.File.ReadAllBytes(backupsDirectoryFilePath);

            return new FileContentResult(backupAsByteArray, "application/zip")
            {
                FileDownloadName = filename
            };
        }

        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        private static bool IsFileNameValid(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return false;

            string trimmedFilename = filename.Trim();

            // Rejects names such as "../db.zip", "sub/a.zip" or "a\\b.zip". The ".zip" check is
            // case-sensitive, so "a.ZIP" is refused too.
            if (trimmedFilename.StartsWith(".") ||
                trimmedFilename.StartsWith("/") ||
                trimmedFilename.StartsWith("~") ||
                trimmedFilename.Contains("/") ||
                trimmedFilename.Contains("\\") ||
                !trimmedFilename.EndsWith(".zip"))
                return false;

            return true;
        }
    }
}
