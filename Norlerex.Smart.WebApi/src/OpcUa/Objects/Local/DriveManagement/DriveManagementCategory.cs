/*
 * Lists the machine's ready drives through the injected file system abstraction as serializable
 * DriveInfo wrappers, under the "DriveManagement" category. The count and index lookups each
 * enumerate the drives afresh.
 */
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using Norlerex.Smart.WebApi.OpcUa.Objects.Local.DriveManagement.DatatypeWrappers;
using System.Collections.Generic;
using System.IO.Abstractions;
using DriveInfo = Norlerex.Smart.WebApi.OpcUa.Objects.Local.DriveManagement.DatatypeWrappers.DriveInfo;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Local.DriveManagement
{
    public class DriveManagementCategory : IOpcCategory
    {
        private readonly IFileSystem FileSystem;

        public string Identifier => "DriveManagement";

        public string ParentIdentifier => "Local";

        public string NameLanguageIdentifier => "DriveManagement";

        public int SortPriority => 1;

        public string OptionalBadgeIconIdentifier => null;

        public string[] AdditionalSearchTokens => Array.Empty<string>();

        public DriveManagementCategory(IFileSystem fileSystem )
        {
            FileSystem = fileSystem;
        }

        public DriveInfo[] GetDrives()
        {
            var driveInfos = new List<DriveInfo>();

            // Drives that are not ready are skipped, and each kept drive is read again by name
            // when its wrapper is built.
            foreach (var drive in FileSystem.DriveInfo.GetDrives().Where(x => x.IsReady))
            {
                driveInfos.Add(new DriveInfo(FileSystem, drive.Name));
            }
            return driveInfos.ToArray();
        }

        public int GetDrivesCount()
        {
            return GetDrives().Length;
        }

        public DriveInfo GetDriveByIndex(int index)
        {
            var drives = GetDrives();
            // The index refers to the freshly filtered list; an index outside 0 to count minus one
            // throws IndexOutOfRangeException.
            return drives[index];
        }
    }
}
