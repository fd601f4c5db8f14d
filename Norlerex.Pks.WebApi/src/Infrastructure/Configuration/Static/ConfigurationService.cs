/*
 * Builds a shared-cache SQLite connection string for Pks.db in the directory returned by
 * FileAccessWrapper, looking up the path again on every read.
 */
using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;

namespace Norlerex.Pks.WebApi.Infrastructure.Configuration.Static
{
    public sealed class ConfigurationService : IConfigurationService
    {
        public const string DatabaseName = "Pks.db";

        public string ConnectionString
        {
            get
            {
                string databasePath = FileAccessWrapper.GetExistingDirectoryPathFor();

                // The path is plainly concatenated, so the directory must end with a separator:
                // "/data/" gives "/data/Pks.db".
                string databaseFile = databasePath + DatabaseName;

                return $"Data Source={databaseFile};Cache=Shared";
            }
        }
    }
}
