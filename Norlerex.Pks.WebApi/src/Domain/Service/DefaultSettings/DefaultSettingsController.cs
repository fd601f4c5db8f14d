/*
 * Resets the device to defaults through one POST endpoint. It stops the running process, deletes
 * the database file and the backups, update and updater folders, and then, on any platform other
 * than Windows, reboots the machine shortly after replying.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Pks.Infrastructure.OperatingSystem.Shell;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Service.DefaultSettings
{
    [ApiController]
    public class DefaultSettingsController : ControllerBase
    {
        private readonly ProcessModel ProcessModel;
        private readonly ShellHelper ShellHelper;

        public DefaultSettingsController(ProcessModel processModel, ShellHelper shellHelper)
        {
            ProcessModel = processModel;
            ShellHelper = shellHelper;
        }

        [HttpPost]
        [Route("/api/v1.0/service/defaultsettings")]
        public async Task<IActionResult> Reset()
        {
            try
            {
                await ProcessModel.Stop();
                
                System.IO.File.Delete(FileAccessWrapper.GetDatabasePath());
            
                DeletePksSubFolder("backups");
                DeletePksSubFolder("update");
                DeletePksSubFolder("updater");

                // This task is not awaited, so Ok is returned first; the 400 ms sleep gives the
                // response time to reach the client before the reboot starts.
                Task.Run(() =>
                {
                    Thread.Sleep(400); // wait for http response to client
                    if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    {
                        ShellHelper.BashCommand("reboot");
                    }
                });
                
                return Ok();
            }
            catch
            {
                return BadRequest();
            }
        }
        
        /// <summary>
        /// Deletes the named folder together with everything inside it.
        /// </summary>
        private static void DeletePksSubFolder(string folderName)
        {
            var backupFolderPath = FileAccessWrapper.GetExistingDirectoryPathFor(folderName);
            Directory.Delete(backupFolderPath, recursive: true);
        }
    }
}
