/*
 * Keeps .bac copies of the Product.dat file in a system folder and a user folder.
 * CreateBackupOfDatFile copies each existing dat file over its backup, and
 * TryRecoverProductDatFile copies a backup back over the dat file. An instance lock keeps backup
 * and restore from overlapping within one instance.
 */
using Norlerex.Core.Base.DataAccess.FileSystem;
using System.IO;

namespace Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider
{
    public class LicenceBackupFileProvider : ILicenceBackupFileProvider
    {
        private readonly string SystemFullPath;

        private readonly string UserFullPath;

        private readonly object LockObj = new object();

        public LicenceBackupFileProvider(NorlerexFolders systemFolder, NorlerexFolders userFolder)
        {
            SystemFullPath = systemFolder.GetFullPathFor("Product.dat");
            UserFullPath = userFolder.GetFullPathFor("Product.dat");
        }

        public void CreateBackupOfDatFile()
        {
            lock (LockObj)
            {
                CreateBackup(SystemFullPath);
                CreateBackup(UserFullPath);
            }
        }

        private static void CreateBackup(string fullPath)
        {
            // ChangeExtension turns a path ending in Product.dat into the same path ending in
            // Product.bac.
            var backupFileName = Path.ChangeExtension(fullPath, "bac");
            // A missing dat file leaves any earlier backup untouched.
            if (File.Exists(fullPath))
            {
                File.Copy(fullPath, backupFileName, true);
            }
        }

        public void TryRecoverProductDatFile()
        {
            lock (LockObj)
            {
                // The system copy takes precedence; the user file is restored only when no system
                // backup exists.
                if (TryRestoreFromBackup(SystemFullPath)) return;
                TryRestoreFromBackup(UserFullPath);
            }
        }

        private static bool TryRestoreFromBackup(string fullPath)
        {
            var backupFileName = Path.ChangeExtension(fullPath, "bac");

            if (!File.Exists(backupFileName)) return false;

            File.Copy(backupFileName, fullPath, true);

            return true;
        }
    }
}
