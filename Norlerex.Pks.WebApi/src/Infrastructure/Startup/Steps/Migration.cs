/*
 * Brings the SQLite database schema up to date at startup, using DbUp with the SQL scripts
 * embedded in this assembly. When the upgrade reports failure, TryToLogError stores the error as a
 * system message and ignores any exception from that insert. Execute therefore completes either
 * way, and a failed migration does not stop startup.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;
using DbUp;
using DbUp.Engine;
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public class Migration : IAsyncStartupStep
    {
        private readonly ISystemMessageServiceDb MessageServiceDb;

        public int StepNumber
        {
            get { return 200; }
        }

        public IApplicationBuilder AppBuilder { get; set; }

        public Migration(ISystemMessageServiceDb messageServiceDb)
        {
            MessageServiceDb = messageServiceDb;
        }

        public virtual async Task Execute()
        {
            var connectionString = DataAccess.ConnectionString();

            var upgrader =
                DeployChanges.To
                    .SqliteDatabase(connectionString)
                    .WithScriptsEmbeddedInAssembly(Assembly.GetExecutingAssembly())
                    .LogToConsole()
                    .WithExecutionTimeout(TimeSpan.FromDays(1)) // Migration might need some time.
                    .Build();

            // PerformUpgrade reports a failed script through the returned result, and its Error is
            // what gets stored as the system message.
            var result = upgrader.PerformUpgrade();

            if (!result.Successful)
            {
                TryToLogError(result);
            }
        }

        private void TryToLogError(DatabaseUpgradeResult result)
        {
            try
            {
                MessageServiceDb.Insert(PossibleSystemMessageDbCreater.ForDbUpgradeFailure(result.Error));
            }
            catch
            {
            }
        }
    }
}
