using System.IO;
using System.Runtime.InteropServices;

namespace Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper
{
    public static class FileAccessWrapper
    {
        public const string DatabaseFileName = "Pks.db";

        private const string RecoveryDatabaseFileEnding = ".Recovery";
        private const string WindowsRootPath = "C:\\Norlerex\\Pks\\";
        // The environment variable NORLEREX_PKS_DATA_FOLDER (ending in "/") moves the data folder,
        // so that tests and tries leave the device's folder alone.
        private static string LinuxRootPath => System.Environment.GetEnvironmentVariable("NORLEREX_PKS_DATA_FOLDER") ?? "/norlerex/pks/";

        /// <summary>
        /// Returns the root folder itself, creating it if needed.
        /// </summary>
        public static string GetExistingDirectoryPathFor()
        {
            return GetExistingDirectoryPathFor(string.Empty);
        }

        public static string GetDatabasePath()
        {
            return Path.Combine(GetExistingDirectoryPathFor(), DatabaseFileName);
        }

        public static string GetRecoveryDatabasePath()
        {
            // Example: on Linux this gives /norlerex/pks/Pks.db.Recovery.
            return GetDatabasePath() + RecoveryDatabaseFileEnding;
        }

        public static string GetExistingDirectoryPathForBackups()
        {
            return GetExistingDirectoryPathFor("backups");
        }

        public static string GetExistingDirectoryPathFor(string folder)
        {
            // The folder is appended without a separator, so it must not start with one; "backups"
            // gives /norlerex/pks/backups on Linux.
            var pathToReturn = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? (WindowsRootPath + folder) : LinuxRootPath + folder;
            // Creating an existing folder would not fail; the Exists check only skips the call.
            if (!Directory.Exists(pathToReturn)) Directory.CreateDirectory(pathToReturn);

            return pathToReturn;
        }

        /// <summary>
        /// With false the path is only built, never checked or created.
        /// </summary>
        public static string GetExistingDirectoryPathFor(string folder, bool createDirectoryiIfNotExists)
        {
            if (createDirectoryiIfNotExists) return GetExistingDirectoryPathFor(folder);
            return RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? (WindowsRootPath + folder) : LinuxRootPath + folder;
        }
    }
}
