/*
 * Applies the SQL scripts embedded in this assembly to the SQLite database through DbUp, logging
 * progress to the console. A failed upgrade does not throw; it is recorded as a system message,
 * and an error while recording it is swallowed too.
 */
using Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;
using DbUp;
using DbUp.Engine;
using System.Reflection;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;

public class Migration : IAsyncStartupStep {
    public int StepNumber { get => 200; }
    public IApplicationBuilder AppBuilder { get; set; }

    public virtual async Task Execute() {
        var connectionString = DataAccess.ConnectionString();
        // TimeSpan(1, 0, 0, 0) is one day, so long-running scripts are not cut off by the command
        // timeout.
        var upgrader = DeployChanges.To
            .SqliteDatabase(connectionString)
            .WithScriptsEmbeddedInAssembly(Assembly.GetAssembly(typeof(Migration)))
            .LogToConsole()
            .WithExecutionTimeout(new TimeSpan(1, 0, 0, 0))
            .Build();
        DatabaseUpgradeResult result = upgrader.PerformUpgrade();

        if (!result.Successful) {
            TryToLogError(result);
        }
    }

    private void TryToLogError(DatabaseUpgradeResult result) {
        try {
            var databaseOutage = PossibleSystemMessageDbCreater.ForDbUpgradeFailure(result.Error);
            // The service is resolved through AppBuilder, so AppBuilder must be set before Execute
            // runs.
            var systemMessageServiceDb = (ISystemMessageServiceDb) AppBuilder.ApplicationServices.GetService(typeof(ISystemMessageServiceDb));
            systemMessageServiceDb.Insert(databaseOutage);
        } catch { }
    }
}
