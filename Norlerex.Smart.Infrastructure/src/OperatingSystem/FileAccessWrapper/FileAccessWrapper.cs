using System.IO;
using System.Runtime.InteropServices;

namespace Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper
{
    public static class FileAccessWrapper
    {
        public const string DatabaseFileName = "Smart.db";

        private const string RecoveryDatabaseFileEnding = ".Recovery";
        private const string WindowsRootPath = @"C:\Norlerex\Smart\";
        // The environment variable NORLEREX_SMART_DATA_FOLDER (ending in "/") moves the data folder,
        // so that tests and tries leave the device's folder alone.
        private static string LinuxRootPath => System.Environment.GetEnvironmentVariable("NORLEREX_SMART_DATA_FOLDER") ?? "/norlerex/Smart/";

        /// <summary>
        /// Returns the root data folder, creating it if needed.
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
            // Recovery path is the database path with a suffix, e.g. ".../Smart.db.Recovery".
            return GetDatabasePath() + RecoveryDatabaseFileEnding;
        }

        public static string GetExistingDirectoryPathForBackups()
        {
            return GetExistingDirectoryPathFor("backups");
        }

        /// <summary>
        /// The folder is appended directly to a root ending in a separator, so "backups" gives
        /// "/norlerex/Smart/backups" on non-Windows systems. Creates the folder if it is missing.
        /// </summary>
        public static string GetExistingDirectoryPathFor(string folder)
        {
            string path;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                path = WindowsRootPath + folder;
            }
            else
            {
                path = LinuxRootPath + folder;
            }

            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            return path;
        }

        /// <summary>
        /// With false, only builds the path and never touches the disk, so the folder may not
        /// exist.
        /// </summary>
        public static string GetExistingDirectoryPathFor(string folder, bool createDirectoryiIfNotExists)
        {
            if (createDirectoryiIfNotExists)
                return GetExistingDirectoryPathFor(folder);

            string path;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                path = WindowsRootPath + folder;
            }
            else
            {
                path = LinuxRootPath + folder;
            }

            return path;
        }
    }
}
