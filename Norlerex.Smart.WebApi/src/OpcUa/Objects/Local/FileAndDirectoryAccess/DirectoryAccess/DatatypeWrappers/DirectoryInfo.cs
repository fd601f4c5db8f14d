using System.IO.Abstractions;
using System;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Local.FileAndDirectoryAccess.DirectoryAccess.DatatypeWrappers
{
    public class DirectoryInfo
    {
        private readonly IFileSystem FileSystemInstance;

        public DirectoryInfo(IFileSystem fileSystem, string directoryPath)
        {
            FileSystemInstance = fileSystem;
            Initialize(directoryPath);
        }

        /// <summary>
        /// An empty constructor is neccessary because the underlying serializer for anonymous datatypes is 'JsonSerializer' and it 
        /// needs a constructor to instantiate the object. <br/>
        /// Reference: 'Opc.UaFx' library: 'JsonExtensionObjectDecoder.cs - line 133' <br/>
        /// Reference: 'Opc.UaFx' library: 'DynamicDatatype.cs - line 110' ('OnConvertProperties') is not used
        /// </summary>
        public DirectoryInfo() { }

        private void Initialize(string directoryPath)
        {
            SetProperties(directoryPath);
        }

        private void SetProperties(string directoryPath)
        {
            IDirectoryInfo directoryInfo = FileSystemInstance.DirectoryInfo.FromDirectoryName(directoryPath);

            Attributes = directoryInfo.Attributes;
            CreationTimeUtc = directoryInfo.CreationTimeUtc;
            Exists = directoryInfo.Exists;
            Extension = directoryInfo.Extension;
            FullName = directoryInfo.FullName;
            LastAccessTimeUtc = directoryInfo.LastAccessTimeUtc;
            LastWriteTimeUtc = directoryInfo.LastWriteTimeUtc;
            Name = directoryInfo.Name;
        }

        public FileAttributes Attributes { get; set; }
        public DateTime CreationTimeUtc { get; set; }
        public bool Exists { get; set; }
        public string Extension { get; set; }
        public string FullName { get; set; }
        public DateTime LastAccessTimeUtc { get; set; }
        public DateTime LastWriteTimeUtc { get; set; }
        public string Name { get; set; }
    }
}
