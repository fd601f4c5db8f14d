/*
 * Abstracts listing a directory's files and reading a file's attributes.
 */
namespace Norlerex.DataExchange.View.Infrastructure.FileSystemInteraction
{
	public interface IFileSystem
	{
		System.String[] GetFiles(System.String directory);

		System.IO.FileAttributes GetAttributes(System.String file);
	}
}
