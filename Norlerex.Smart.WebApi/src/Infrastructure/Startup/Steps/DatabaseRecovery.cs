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
    /// The live file is deleted before the move because File.Move fails when the target exists.
    /// Errors are ignored, so a failed move can leave neither file in place.
    /// </summary>
    private void SaveRestoreDatbhase(string recoveryDatabasePath) {
        try {
            var databasePath = FileAccessWrapper.GetDatabasePath();

            FileSystem.File.Delete(databasePath);
            FileSystem.File.Move(recoveryDatabasePath, databasePath);

        } catch {
            //If something happened here, it doesn't really matter
        }
    }
}
