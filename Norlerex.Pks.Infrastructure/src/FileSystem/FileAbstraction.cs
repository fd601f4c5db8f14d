/*
 * Answers file-existence checks for IFile through the static File API.
 */
using System.IO;

namespace Norlerex.Pks.Infrastructure.FileSystem
{
    public class FileAbstraction : IFile
    {
        public bool Exists(string path)
        {
            return File.Exists(path);
        }
    }
}
