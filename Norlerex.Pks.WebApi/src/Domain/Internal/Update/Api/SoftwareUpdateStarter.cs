/*
 * Makes the extracted updater executable and launches it, on non-Windows platforms only. The
 * executable path is fixed at construction from the software-update/updater/ directory. Start
 * first sets its mode through libc chmod and then hands the path to ShellHelper.
 */
using System.IO;
using System.Runtime.InteropServices;

using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Pks.Infrastructure.OperatingSystem.Shell;

namespace Norlerex.Pks.WebApi.Domain.Internal.Update.Api
{
    public class SoftwareUpdateStarter
    {
        /// <summary>
        /// 448 decimal is octal 0700, which means read, write and execute for the owner only (7 ×
        /// 64 = 448).
        /// </summary>
        private const int Mode700 = 448;

        private const string UpdaterExecutable = "Norlerex.Pks.Updater";

        private readonly string FullPathToUpdaterExecutable;

        private readonly ShellHelper ShellHelper;

        [DllImport("libc", SetLastError = true)]
        private static extern int chmod(string pathname, int mode);

        public SoftwareUpdateStarter(ShellHelper shellHelper)
        {
            ShellHelper = shellHelper;

            var updaterDir = FileAccessWrapper.GetExistingDirectoryPathFor("software-update/updater/", false);
            FullPathToUpdaterExecutable = Path.Combine(updaterDir, UpdaterExecutable);
        }

        /// <summary>
        /// On Windows neither step runs, so the call does nothing there.
        /// </summary>
        public void Start()
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                ChangeFilePermissions();
                StartUpdater();
            }
        }

        private void ChangeFilePermissions()
        {
            chmod(FullPathToUpdaterExecutable, Mode700);
        }

        private void StartUpdater()
        {
            ShellHelper.BashCommandWithoutWaitingForExit(FullPathToUpdaterExecutable);
        }
    }
}
