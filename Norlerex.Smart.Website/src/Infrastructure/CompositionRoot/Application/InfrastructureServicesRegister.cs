/*
 * Registers auditing and view-model authorization as scoped services. It also builds the
 * configuration service once from appsettings.json and registers that instance as a singleton.
 */
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Hardware.Audit;
using Norlerex.Smart.Website.Infrastructure.Security;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class InfrastructureServicesRegister
    {
        private const string ConfigurationFile = "appsettings.json";

        private readonly IServiceCollection Services;

        public InfrastructureServicesRegister(IServiceCollection services) => Services = services;

        public void Register()
        {
            // Scoped registrations give one instance per request scope.
            Services.AddScoped<IAuditService, AuditService>();
            Services.AddScoped<IAuthorizationProvider, Authorization.ViewModelAuthorization.AuthorizationProvider>();
            AddConfigurationService(Services);
        }

        private static void AddConfigurationService(IServiceCollection serviceCollection)
        {
            // The file is optional, so a missing appsettings.json does not throw, and
            // reloadOnChange keeps the root in step with edits to the file.
            var configurationBuilder = new ConfigurationBuilder().AddJsonFile(ConfigurationFile, true, true);

            var root = configurationBuilder.Build();
            // The configuration is built eagerly when Register runs, and this single instance is
            // served for the whole application lifetime.
            serviceCollection.AddSingleton<IConfigurationService>(new ConfigurationService(root));
        }
    }
}
