using System.IO.Abstractions;

namespace Norlerex.Pks.WebApi.Tests;

/// <summary>
/// The product's file system with the device paths it opens or looks for (/sys, /dev) under a temporary
/// folder.
/// </summary>
internal sealed class RootedFileSystem(string root) : FileSystem
{
    public override IFile File => new RootedFile(this, root);

    private sealed class RootedFile(IFileSystem fileSystem, string root) : FileWrapper(fileSystem)
    {
        public override FileSystemStream Open(string path, FileMode mode) => base.Open(root + path, mode);

        public override bool Exists(string path) => base.Exists(root + path);
    }
}
