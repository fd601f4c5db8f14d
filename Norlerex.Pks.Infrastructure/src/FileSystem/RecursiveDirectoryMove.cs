/*
 * Moves the whole contents of a directory tree into a target folder and rebuilds the folder
 * structure there, using an injected IFileSystem. MoveAll creates the target, moves the root's
 * files, then calls itself for each subdirectory with a matching target path.
 */
using System.IO;
using System.IO.Abstractions;

namespace Norlerex.Pks.Infrastructure.FileSystem
{
    public class RecursiveDirectoryMove
    {
        /// <summary>
        /// All disk access goes through this, so a substitute file system can be passed in.
        /// </summary>
        private readonly IFileSystem FileSystem;

        public RecursiveDirectoryMove(IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
        }

        /// <summary>
        /// Files are moved, not copied. A missing source does nothing.
        /// The emptied source folders remain afterwards.
        /// </summary>
        public virtual void MoveAll(string sourceDirectory, string targetDirectory)
        {
            var sourceDirectoryInfo = FileSystem.DirectoryInfo.FromDirectoryName(sourceDirectory);
            // Returning before the target is created means a missing source leaves no empty target
            // behind.
            if (!sourceDirectoryInfo.Exists) return;

            // The target has to exist before files are moved into it, and this holds at every
            // level of the recursion.
            CreateTargetDirectoryIfNotExists(targetDirectory);
            MoveSingleFilesFromSourceRootDirectory(targetDirectory, sourceDirectoryInfo);
            MoveSubDirectories(targetDirectory, sourceDirectoryInfo);
        }

        private void CreateTargetDirectoryIfNotExists(string targetDirectory)
        {
            if (!FileSystem.Directory.Exists(targetDirectory))
            {
                FileSystem.Directory.CreateDirectory(targetDirectory);
            }
        }

        private static void MoveSingleFilesFromSourceRootDirectory(string targetDirectory, IDirectoryInfo sourceDirectoryInfo)
        {
            foreach (var fileInfo in sourceDirectoryInfo.GetFiles())
            {
                var targetFilePath = Path.Combine(targetDirectory, fileInfo.Name);
                fileInfo.MoveTo(targetFilePath);
            }
        }

        private void MoveSubDirectories(string targetDirectory, IDirectoryInfo sourceDirectoryInfo)
        {
            foreach (var subSourceDirectoryInfo in sourceDirectoryInfo.GetDirectories())
            {
                var subTargetDirectory = Path.Combine(targetDirectory, subSourceDirectoryInfo.Name);
                // The recursion goes through the virtual MoveAll, so moving /a to /b puts
                // /a/sub/y.txt at /b/sub/y.txt and leaves /a/sub empty.
                MoveAll(subSourceDirectoryInfo.FullName, subTargetDirectory);
            }
        }
    }
}
