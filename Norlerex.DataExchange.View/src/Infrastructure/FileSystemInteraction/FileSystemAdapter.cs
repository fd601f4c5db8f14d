using System.IO;

namespace Norlerex.DataExchange.View.Infrastructure.FileSystemInteraction
{
    public class FileSystemAdapter : IFileSystem
    {
        public string[] GetFiles(string directory)
        {
            return Directory.GetFiles(directory);
        }

        /// <summary>
        /// A path that does not exist (or none) reads as a plain file, so it is listed and then
        /// fails its conversion instead of stopping the run.
        /// </summary>
        public FileAttributes GetAttributes(string file)
        {
            return File.Exists(file) || Directory.Exists(file) ? File.GetAttributes(file) : FileAttributes.Normal;
        }
    }
}
