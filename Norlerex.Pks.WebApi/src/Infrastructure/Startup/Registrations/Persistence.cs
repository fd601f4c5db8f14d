/*
 * Registers data access, auditing, file-system access and the system-message creator, each with
 * its own lifetime. DataAccess and the message creator are new on every resolve, auditing lives
 * per scope, and audit creation and the file system are shared singletons.
 */
using System.IO.Abstractions;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations
{
    public sealed class Persistence : IServiceRegistration
    {
        public int StepNumber => 390;

        public void Register(IServiceCollection services)
        {
            services.AddTransient<IDataAccess, DataAccess>();
            services.AddScoped<IApiAuditingService, AuditingService>();
            services.AddSingleton<IAuditCreation, AuditCreation>();

            services.AddSingleton<IFileSystem, FileSystem>();

            services.AddTransient<PossibleSystemMessageDbCreaterAll>();
        }
    }
}
