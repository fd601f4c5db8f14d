/*
 * Registration step 390 for persistence. Data access is transient, auditing is scoped, and audit
 * creation and the real file system behind the System.IO.Abstractions interface are singletons.
 */
using AutoMapper;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;
using Microsoft.Extensions.DependencyInjection;
using System.IO.Abstractions;


namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations;

public sealed class Persistence : IServiceRegistration
{
    public int StepNumber => 390;

    public void Register(IServiceCollection services)
    {
        services.AddTransient<IDataAccess, DataAccess>();
        services.AddScoped<IApiAuditingService, AuditingService>();
        services.AddSingleton<IAuditCreation, AuditCreation>();
        // The real disk implementation; any code that takes IFileSystem shares this one instance.
        services.AddSingleton<IFileSystem, FileSystem>();
    }
}
