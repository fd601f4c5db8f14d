/*
 * A single file-existence check, implemented by FileAbstraction over the real disk.
 */
namespace Norlerex.Pks.Infrastructure.FileSystem
{
    public interface IFile
    {
        bool Exists(string path);
    }
}
