using System.IO;
using System.IO.Abstractions;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Local.DriveManagement.DatatypeWrappers
{
    public class DriveInfo
    {
        private readonly IFileSystem FileSystemInstance;

        public DriveInfo(IFileSystem fileSystem, string driveName)
        {
            FileSystemInstance = fileSystem;
            Initialize(driveName);
        }

        /// <summary>
        /// An empty constructor is neccessary because the underlying serializer for anonymous datatypes is 'JsonSerializer' and it 
        /// needs a constructor to instantiate the object. <br/>
        /// Reference: 'Opc.UaFx' library: 'JsonExtensionObjectDecoder.cs - line 133' <br/>
        /// Reference: 'Opc.UaFx' library: 'DynamicDatatype.cs - line 110' ('OnConvertProperties') is not used
        /// </summary>
        public DriveInfo() { }

        private void Initialize(string driveName)
        {
            SetProperties(driveName);
        }

        private void SetProperties(string driveName)
        {
            var driveInfo = FileSystemInstance.DriveInfo.FromDriveName(driveName);

            AvailableFreeSpaceInByte = driveInfo.AvailableFreeSpace;
            DriveFormat = driveInfo.DriveFormat;
            DriveType = driveInfo.DriveType;
            IsReady = driveInfo.IsReady;
            Name = driveInfo.Name;
            TotalFreeSpaceInByte = driveInfo.TotalFreeSpace;
            TotalSizeInByte = driveInfo.TotalSize;
            VolumeLabel = driveInfo.VolumeLabel;

        }

        public long AvailableFreeSpaceInByte { get; set; }
        public string DriveFormat { get; set; }
        public DriveType DriveType { get; set; }
        public bool IsReady { get; set; }
        public string Name { get; set; }
        public long TotalFreeSpaceInByte { get; set; }
        public long TotalSizeInByte { get; set; }
        public string VolumeLabel { get; set; }
    }
}
