/*
 * Reads a file's creation time, last write time and length through IFileSystem. Both times are
 * returned as whole seconds since the Unix epoch, and the length is returned as decimal text.
 */
using System;
using System.IO.Abstractions;
using Norlerex.DCON.Common.LocalPlugins.Structs.FileInformations;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.FileInformations
{
    public sealed class ReadFileInfo
    {
        private readonly IFileSystem FileSystem;

        public ReadFileInfo(IFileSystem fileSystem)
        {
            this.FileSystem = fileSystem;
        }

        public ST_GetFileInfo GetFileInfo(string file) // file = c:\\start.txt
        {
            int iCrationDateTime = ToUnixTime(FileSystem.File.GetCreationTime(file));
            int iModificationDateTime = ToUnixTime(FileSystem.File.GetLastWriteTime(file));
            long lSizeInBytes = FileSystem.FileInfo.New(file).Length;

            return new ST_GetFileInfo {CreationDateTime = iCrationDateTime, ModificationDateTime = iModificationDateTime, FileSize = lSizeInBytes.ToString()};
        }

        public static int ToUnixTime(DateTime date)
        {
            // The epoch is marked Local, so the difference is taken on local clock values;
            // Convert.ToInt32 rounds to the nearest second and throws OverflowException outside
            // the Int32 range.
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            return Convert.ToInt32((date - epoch).TotalSeconds);
        }
    }
}
