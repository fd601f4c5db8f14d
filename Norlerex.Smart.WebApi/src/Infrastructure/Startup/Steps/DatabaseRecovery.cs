using Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper;
using System.IO.Abstractions;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;

/// <summary>
/// Step 0 runs first so that a pending recovery database replaces the live one before migration or
/// any data access opens it.
/// </summary>
public sealed class DatabaseRecovery : IAsyncStartupStep {
    private readonly IFileSystem FileSystem;
    public int StepNumber { get => 0; }
    public IApplicationBuilder AppBuilder { get; set; }

    public DatabaseRecovery(IFileSystem fileSystem) {
        FileSystem = fileSystem;
    }

    public Task Execute() {
        var recoveryDatabasePath = FileAccessWrapper.GetRecoveryDatabasePath();

        if (FileSystem.File.Exists(recoveryDatabasePath)) {
            SaveRestoreDatbhase(recoveryDatabasePath);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// The move overwrites the live file in one step, so no separate delete is needed.
    /// Errors are ignored; a failed move leaves the live file in place.
    /// </summary>
    private void SaveRestoreDatbhase(string recoveryDatabasePath) {
        try {
            var databasePath = FileAccessWrapper.GetDatabasePath();

            FileSystem.File.Move(recoveryDatabasePath, databasePath, true);

        } catch {
            //If something happened here, it doesn't really matter
        }
    }
}
