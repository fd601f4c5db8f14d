/*
 * Resets the device to its defaults on a POST by deleting the database file and the backups,
 * update and updater folders, then schedules a reboot on a background task so the HTTP response
 * can be sent first. On Windows the reboot goes through the WMI class Win32_OperatingSystem; on
 * other platforms a reboot command is run through ShellHelper.
 */
using System.Management;
using System.Runtime.InteropServices;
using Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Smart.Infrastructure.OperatingSystem.Shell;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Service.DefaultSettings;

[ApiController]
public class DefaultSettingsController : ControllerBase
{
   private readonly ShellHelper ShellHelper;
   
   public DefaultSettingsController(ShellHelper shellHelper)
   {
      ShellHelper = shellHelper;
   }

   [HttpPost]
   [Route("/api/v1.0/service/defaultsettings")]
   public IActionResult Reset()
   {
      try
      {
         System.IO.File.Delete(FileAccessWrapper.GetDatabasePath());

         DeleteSubFolder("backups");
         DeleteSubFolder("update");
         DeleteSubFolder("updater");

         // The 400 ms pause on this fire-and-forget task lets Ok() reach the client before the
         // machine goes down; the catch below does not cover exceptions thrown inside the task.
         Task.Run(() =>
         {
            Thread.Sleep(400);
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
               ShellHelper.BashCommand("reboot");
            }
            else
            {
               var managementClass = new ManagementClass("Win32_OperatingSystem");
               // WMI only enables the shutdown privilege that Win32Shutdown needs when
               // EnablePrivileges is set.
               managementClass.Scope.Options.EnablePrivileges = true;

               managementClass.GetInstances().OfType<ManagementObject>().First()
                  .InvokeMethod("Win32Shutdown", new object[] { 2, 0 });
            }
         });

         return Ok();
      }
      catch
      {
         // Any exception during deletion returns 400 with no body. Items deleted before the
         // failure stay deleted, and no reboot is scheduled.
         return BadRequest();
      }
   }

   /// <summary>
   /// Any exception from resolving or recursively deleting the folder propagates to Reset's catch.
   /// </summary>
   private static void DeleteSubFolder(string folderName)
   {
      var folderPath = FileAccessWrapper.GetExistingDirectoryPathFor(folderName);
      Directory.Delete(folderPath, true);
   }
}
