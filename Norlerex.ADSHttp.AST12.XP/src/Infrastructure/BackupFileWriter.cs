using System.IO.Abstractions;

namespace Norlerex.ADSHttp.AST12.XP.Infrastructure
{
    /// <summary>Writes a file downloaded from the controller to the path the PLC gave.</summary>
    public class BackupFileWriter
    {
        private readonly IFileSystem FileSystem;

        public BackupFileWriter(IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
        }

        public void WriteByteArrayToFile(string path, byte[] data) => FileSystem.File.WriteAllBytes(path, data);
    }
}
