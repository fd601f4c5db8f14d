/*
 * Creates, deletes and inspects directories through the injected file system abstraction,
 * returning serializable DirectoryInfo and FileInfo wrappers for the "DirectoryAccess" category.
 * Listing methods cover only the immediate children of a path. Their count and by-index variants
 * rebuild the whole list on each call, so an index only has meaning against the listing at that
 * moment. Directory size is computed recursively and reported as -1 when anything fails.
 */
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using Norlerex.Smart.WebApi.OpcUa.Objects.Local.FileAndDirectoryAccess.FileAccess.DatatypeWrappers;
using System.IO.Abstractions;
namespace Norlerex.Smart.WebApi.OpcUa.Objects.Local.FileAndDirectoryAccess.DirectoryAccess
{
    public class DirectoryAccessCategory : IOpcCategory
    {
        private readonly IFileSystem FileSystem;

        public string Identifier => "DirectoryAccess";

        public string ParentIdentifier => "FileAndDirectoryAccess";

        public string NameLanguageIdentifier => "DirectoryAccess";

        public int SortPriority => 1;

        public string OptionalBadgeIconIdentifier => null;

        public string[] AdditionalSearchTokens => Array.Empty<string>();

        public DirectoryAccessCategory(IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
        }

        /// <summary>
        /// Create a directory at the given path.
        /// </summary>
        public void CreateDirectory(string fullPath)
        {
            // Missing parent directories are created as well, and an existing directory is not an
            // error.
            FileSystem.Directory.CreateDirectory(fullPath);
        }

        /// <summary>
        /// Delete a directory at the given path.
        /// </summary>
        public void DeleteDirectory(string fullPath)
        {
            // This overload does not delete recursively, so a non-empty directory makes it throw.
            FileSystem.Directory.Delete(fullPath);
        }

        public DatatypeWrappers.DirectoryInfo[] GetDirectories(string fullPath)
        {
            IDirectoryInfo directoryInfo = FileSystem.DirectoryInfo.FromDirectoryName(fullPath);
            var directories = new List<DatatypeWrappers.DirectoryInfo>();

            // Only direct subdirectories are listed, and each wrapper reads its directory again by
            // full path.
            foreach (var subDirectory in directoryInfo.GetDirectories())
            {
                directories.Add(new DatatypeWrappers.DirectoryInfo(FileSystem, subDirectory.FullName));
            }
            return directories.ToArray();
        }

        public int GetDirectoriesCount(string fullPath)
        {
            return GetDirectories(fullPath).Length;
        }

        public DatatypeWrappers.DirectoryInfo GetDirectoryByIndex(string fullPath, int index)
        {
            var directories = GetDirectories(fullPath);
            // An index outside the current listing throws IndexOutOfRangeException.
            return directories[index];
        }

        public FileAccess.DatatypeWrappers.FileInfo[] GetFilesInDirectory(string fullPath)
        {
            IDirectoryInfo directoryInfo = FileSystem.DirectoryInfo.FromDirectoryName(fullPath);
            var files = new List<FileAccess.DatatypeWrappers.FileInfo>();

            foreach (var file in directoryInfo.GetFiles())
            {
                files.Add(new FileAccess.DatatypeWrappers.FileInfo(FileSystem, file.FullName));
            }
            return files.ToArray();
        }

        public int GetFilesInDirectoryCount(string fullPath)
        {
            return GetFilesInDirectory(fullPath).Length;
        }

        public FileAccess.DatatypeWrappers.FileInfo GetFileInDirectoryByIndex(string fullPath, int index)
        {
            var files = GetFilesInDirectory(fullPath);
            return files[index];
        }

        /// <summary>
        /// Retrieves a DirectoryInfo instance for the directory at the specified path.
        /// </summary>
        public DatatypeWrappers.DirectoryInfo GetDirectoryInfo(string fullPath)
        {
            return new DatatypeWrappers.DirectoryInfo(FileSystem, fullPath);
        }

        public long GetDirectorySizeInByte(string fullPath)
        {
            try
            {
                // Example: a directory with files of 100 and 50 bytes and one subdirectory holding
                // a 25-byte file yields 175.
                return DirectorySize(FileSystem.DirectoryInfo.FromDirectoryName(fullPath));
            }
            catch (Exception)
            {
                // Any failure, such as a missing or unreadable directory, yields -1, which callers
                // can tell apart from an empty directory's 0.
                return -1;
            }

        }

        /// <summary>
        /// Sums the file lengths in this directory, then recurses depth first into each
        /// subdirectory; an exception anywhere aborts the whole sum.
        /// </summary>
        private long DirectorySize(IDirectoryInfo directoryInfo)
        {
            long size = 0;
            var files = directoryInfo.GetFiles();

            foreach (var file in files)
            {
                size += file.Length;
            }
            var dirs = directoryInfo.GetDirectories();

            foreach (var dir in dirs)
            {
                size += DirectorySize(dir);
            }
            return size;
        }        
    }
}
