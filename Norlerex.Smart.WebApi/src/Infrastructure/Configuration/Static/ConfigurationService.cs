/*
 * Builds a connection string with a shared cache, recomputed on every read, from the existing
 * directory path joined directly to the database file name.
 */
using Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper;

namespace Norlerex.Smart.WebApi.Infrastructure.Configuration.Static;

public sealed class ConfigurationService : IConfigurationService
{
    public string ConnectionString
    {
        get
        {
            var path = FileAccessWrapper.GetExistingDirectoryPathFor();
            // No separator is inserted here, so the directory path must already end with one.
            path += FileAccessWrapper.DatabaseFileName;
            return $"Data Source={path};Cache=Shared";
        }
    }
}
