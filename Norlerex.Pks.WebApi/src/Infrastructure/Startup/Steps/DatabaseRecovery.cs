/*
 * At startup, replaces the current database file with a recovery file when one exists. Execute
 * checks for the recovery path through the injected file system. SaveRestoreDatabase then deletes
 * the current database and moves the recovery file into its place. Any exception is ignored, so
 * startup goes on either way.
 */
using System.IO;
using System.IO.Abstractions;
using System.Threading.Tasks;
using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public sealed class DatabaseRecovery : IAsyncStartupStep
    {
        private readonly IFileSystem FileSystem;

        public int StepNumber { get { return 0; } }

        public IApplicationBuilder AppBuilder { get; set; }

        public DatabaseRecovery(IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
        }

        public Task Execute()
        {
            var recoveryDatabasePath = FileAccessWrapper.GetRecoveryDatabasePath();
            if (FileSystem.File.Exists(recoveryDatabasePath))
            {
                SaveRestoreDatabase(recoveryDatabasePath);
            }

            return Task.CompletedTask;
        }

        private void SaveRestoreDatabase(string recoveryDatabasePath)
        {
            try
            {
                var currentDatabasePath = FileAccessWrapper.GetDatabasePath();
                // The current file is deleted first because moving onto an existing file throws.
                FileSystem.File.Delete(currentDatabasePath);
                FileSystem.File.Move(recoveryDatabasePath, currentDatabasePath);
            }
            catch
            {
            }
        }
    }
}
