/*
 * Fills a service collection with the website's registrations when ConfigureServices is called at
 * startup. It first adds response compression. It then hands the same collection to the
 * application, hardware and website register classes, each of which adds its own entries. Finally
 * it adds the data-access gateways and the date-time provider directly.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Smart.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Smart.Website.Infrastructure.CompositionRoot.Application;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;


namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot;

public class IocBuilder
{
    public void ConfigureServices(IServiceCollection services)
    {
        // The extension method is called in static form, and the returned collection is discarded
        // because the registration has already been added to it.
        _ = ResponseCompressionServicesExtensions.AddResponseCompression(services);
        AddApplicationServices(services);
        AddHardwareServices(services);
        AddWebsiteServices(services);
        AddDataAccess(services);
        AddDateTimeService(services);
    }

    private static void AddApplicationServices(IServiceCollection services)
    {
        ApplicationServices register = new ApplicationServices(services);
        register.Register();
    }

    private static void AddWebsiteServices(IServiceCollection services)
    {
        WebsiteServices register = new WebsiteServices(services);
        register.Register();
    }

    private static void AddDataAccess(IServiceCollection services)
    {
        // Transient gateways are created anew on every resolution, so consumers never share a
        // gateway instance.
        _ = services.AddTransient<IReadableApiGateway, ReadableApiGateway>();
        _ = services.AddTransient<IReadWriteApiGateway, ReadWriteApiGateway>();
        _ = services.AddTransient<IAuthentificationProvider, AuthentificationProviderByHttpContext>();
        _ = services.AddTransient<IFileApiGateway, FileApiGateway>();
    }

    private static void AddDateTimeService(IServiceCollection services)
    {
        _ = services.AddTransient<IDateTimeProvider, DefaultDateTimeProvider>();
    }

    // Sets up all the services
    private static void AddHardwareServices(IServiceCollection services)
    {
        // Each register object is created, used once and dropped. If two registers add the same
        // service type, the one added later is what a single resolution returns, so the order of
        // these calls decides which implementation wins.
        new SettingsServicesRegister(services).Register();
        new InternalServicesRegister(services).Register();
        new SystemOverviewServicesRegister(services).Register();
        new InfrastructureServicesRegister(services).Register();
        new ServiceServicesRegister(services).Register();
        new HomeServicesRegister(services).Register();
        new ProcedureServicesRegister(services).Register();
        new InitialConfigurationServicesRegister(services).Register();
    }
}
