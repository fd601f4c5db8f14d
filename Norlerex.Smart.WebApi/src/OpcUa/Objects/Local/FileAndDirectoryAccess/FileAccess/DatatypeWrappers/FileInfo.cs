using System;
using System.IO;
using System.IO.Abstractions;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Local.FileAndDirectoryAccess.FileAccess.DatatypeWrappers
{
    public class FileInfo
    {
        private readonly IFileSystem FileSystemInstance;

        public FileInfo(IFileSystem fileSystem, string filePath)
        {
            FileSystemInstance = fileSystem;
            Initialize(filePath);
        }


        /// <summary>
        /// An empty constructor is neccessary because the underlying serializer for anonymous datatypes is 'JsonSerializer' and it 
        /// needs a constructor to instantiate the object.
        /// <br/>
        /// Reference: 'Opc.UaFx' library: 'JsonExtensionObjectDecoder.cs - line 133' <br/>
        /// Reference: 'Opc.UaFx' library: 'DynamicDatatype.cs - line 110' ('OnConvertProperties') is not used
        /// </summary>
        public FileInfo() { }

        private void Initialize(string fileName)
        {
            SetProperties(fileName);
        }

        private void SetProperties(string filePath)
        {
            IFileInfo fileInfo = FileSystemInstance.FileInfo.FromFileName(filePath);

            Attributes = fileInfo.Attributes;
            CreationTimeUtc = fileInfo.CreationTimeUtc;
            Exists = fileInfo.Exists;
            Extension = fileInfo.Extension;
            FullName = fileInfo.FullName;
            LastAccessTimeUtc = fileInfo.LastAccessTimeUtc;
            LastWriteTimeUtc = fileInfo.LastWriteTimeUtc;
            Name = fileInfo.Name;
            if (fileInfo.Exists)
                Length = fileInfo.Length;
        }
        public FileAttributes Attributes { get; set; }
        public DateTime CreationTimeUtc { get; set; }
        public bool Exists { get; set; }
        public string Extension { get; set; }
        public string FullName { get; set; }
        public DateTime LastAccessTimeUtc { get; set; }
        public DateTime LastWriteTimeUtc { get; set; }
        public string Name { get; set; }
        public long Length { get; set; }
    }
}
