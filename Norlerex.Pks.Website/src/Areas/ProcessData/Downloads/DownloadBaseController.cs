/*
 * Serves files from a folder beside the web app's content root as raw downloads, for derived
 * controllers that each fix the folder name.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;

namespace Norlerex.Pks.Website.Areas.ProcessData.Downloads
{
    public class DownloadBaseController : ProcessDataBaseController
    {
        private readonly IWebHostEnvironment HostingEnvironment;
        public string DestinationPath { get; }

        public DownloadBaseController(IWebHostEnvironment hostingEnvironment, string destinationPath)
        {
            HostingEnvironment = hostingEnvironment;
            DestinationPath = destinationPath;
        }

        [HttpGet]
        [AllowAnonymous]
        public ActionResult Download(string fileName)
        {
            // Rejects names that are empty, contain .., or are absolute, answering 401 before
            // touching the file system.
            if (string.IsNullOrEmpty(fileName) || fileName.Contains("..", StringComparison.Ordinal) || Path.IsPathRooted(fileName))
                return Unauthorized();

            var destinationPath = GetDestinationPath(fileName);
            if (System.IO.File.Exists(destinationPath))
            {
                // Sent as octet-stream so browsers download it, with the bare file name as the
                // suggested name.
                return PhysicalFile(destinationPath, "application/octet-stream", Path.GetFileName(destinationPath));
            }

            return NotFound();
        }

        private string GetDestinationPath(string fileName)
        {
            // Example: content root /srv/app/web, folder finaldata and name a.csv resolve to
            // /srv/app/finaldata/a.csv, one level above the content root.
            var executable = HostingEnvironment.ContentRootPath;
            var directory = new DirectoryInfo(executable);
            var parentDirectory = directory.Parent.FullName;
            return Path.Combine(parentDirectory, DestinationPath, fileName);
        }
    }
    
}
