/*
 * Moves a directory tree into a target path through an injected IFileSystem, so the work can run
 * against the real disk or a substitute. MoveAll returns when the source is missing. Otherwise it
 * creates the target, moves the top-level files into it, and then calls itself for each
 * subdirectory with the matching child target path. Only files are moved, so the source
 * directories stay behind, emptied.
 */
using System.IO;
using System.IO.Abstractions;

namespace Norlerex.Smart.Infrastructure.FileSystem
{
    public class RecursiveDirectoryMove
    {
        private readonly IFileSystem FileSystem;

        public RecursiveDirectoryMove(IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
        }

        /// <summary>
        /// Virtual, and the recursion goes back through this method, so an override also sees each
        /// subdirectory call. Example: /a holding x.txt and b/y.txt moved to /t gives /t/x.txt,
        /// then MoveAll("/a/b", "/t/b") gives /t/b/y.txt.
        /// </summary>
        public virtual void MoveAll(string sourceDirectory, string targetDirectory)
        {
            var sourceDirectoryInfo = FileSystem.DirectoryInfo.FromDirectoryName(sourceDirectory);
            if (!sourceDirectoryInfo.Exists)
                return;

            // This has to run before the files are moved, because each MoveTo needs the target
            // folder to exist.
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
            foreach (var file in sourceDirectoryInfo.GetFiles())
            {
                // Name has no directory part, so each file keeps its name under the new folder.
                string targetFilePath = Path.Combine(targetDirectory, file.Name);
                file.MoveTo(targetFilePath);
            }
        }

        private void MoveSubDirectories(string targetDirectory, IDirectoryInfo sourceDirectoryInfo)
        {
            foreach (var subDir in sourceDirectoryInfo.GetDirectories())
            {
                string targetSubDirFullName = Path.Combine(targetDirectory, subDir.Name);
                MoveAll(subDir.FullName, targetSubDirFullName);
            }
        }
    }
}
