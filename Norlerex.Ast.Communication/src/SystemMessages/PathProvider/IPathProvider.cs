/*
 * Derives a single path string from a given base path.
 */
namespace Norlerex.Ast.Communication.SystemMessages.PathProvider
{
    public interface IPathProvider
    {
        string GetPath(string basePath);
    }
}
