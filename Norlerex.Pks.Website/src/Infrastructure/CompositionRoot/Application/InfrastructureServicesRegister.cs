/*
 * Registers the audit service and the edit-permission check on the collection passed in, both
 * scoped per request scope.
 */
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Pks.Services.Hardware.Audit;
using Norlerex.Pks.Website.Infrastructure.Authorization.ViewModelAuthorization;

using Norlerex.Pks.Website.Infrastructure.Security;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class InfrastructureServicesRegister
    {
        private readonly IServiceCollection Services;

        public InfrastructureServicesRegister(IServiceCollection services)
        {
            Services = services;
        }

        public void Register()
        {
            Services.AddScoped<IAuditService, AuditService>();
            // Each scope gets its own AuthorizationProvider, which has no fields and decides only
            // from the principal passed to it.
            Services.AddScoped<IAuthorizationProvider, AuthorizationProvider>();
        }
    }
}
