using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Pks.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot
{
    /// <summary>
    /// This registers all technical aspects of the website like database services and general services
    /// </summary>
    public class IocBuilder
    {
        /// <summary>
        /// Entry point that fills the service collection for the website at startup.
        /// </summary>
        public void ConfigureServices(IServiceCollection services)
        {
            // Response compression must also be enabled in the request pipeline to take effect.
            services.AddResponseCompression();
            // Each registrar adds its own services to the same collection; if two register the
            // same interface, the later one wins on a single resolve.
            AddApplicationServices(services);
            AddHardwareServices(services);
            AddWebsiteServices(services);
            AddDataAccess(services);
            AddDateTimeService(services);
        }

        private static void AddApplicationServices(IServiceCollection services)
        {
            var applicationRegistration = new ApplicationServices(services);
            applicationRegistration.Register();
        }

        private static void AddWebsiteServices(IServiceCollection services)
        {
            var applicationRegistration = new WebsiteServices(services);
            applicationRegistration.Register();
        }

        private static void AddDataAccess(IServiceCollection services)
        {
            // Transient gateways are created on every resolve, so they must hold no state meant to
            // be shared between requests.
            services.AddTransient<IReadableApiGateway, ReadableApiGateway>(); // contains the communication to the REST API to read data (eg. Get)
            services.AddTransient<IReadWriteApiGateway, ReadWriteApiGateway>(); // contains the communication to the REST API to read / write data (eg. Create, Put)
            // Reads the token from the current HTTP context, so it only works while a request is
            // being handled.
            services.AddTransient<IAuthentificationProvider, AuthentificationProviderByHttpContext>(); // provides the http request token accessor (to authenficate on Rest-Api)
            services.AddTransient<IFileApiGateway, FileApiGateway>(); // contains the communication to the REST API to upload files (import / logs)
        }

        private static void AddDateTimeService(IServiceCollection services)
        {
            // Resolved through an interface so the current time can be replaced in tests.
            services.AddTransient<IDateTimeProvider, DefaultDateTimeProvider>();
        }

        private static void AddHardwareServices(IServiceCollection services)
        {
            // Each hardware area registers its own services; the order matters only if two of them
            // register the same interface.
            new SettingsServicesRegister(services).Register();
            new InternalServicesRegister(services).Register();
            new ProcessDataServicesRegister(services).Register();
            new SystemOverviewServicesRegister(services).Register();
            new InfrastructureServicesRegister(services).Register();
            new ServiceServicesRegister(services).Register();
            new HomeServicesRegister(services).Register();
            new InitialConfigurationServicesRegister(services).Register();
        }
    }
}
