/*
 * Registers the procedure settings, security and OPC UA server and event-publishing services as
 * scoped, and the subscription handler as a singleton. It also builds one OPC UA client with an
 * extra JSON converter and registers that instance as a singleton.
 */
using Norlerex.Domain.OpcUa.Client.OpcUaClientService;
using Norlerex.Smart.Services.Hardware.Procedure.Overview;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.EventPublishingService;
using Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.SubscriptionHandler;
using Norlerex.Smart.Services.Hardware.Procedure.Security;
using Norlerex.Smart.Services.Hardware.Procedure.Settings;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class ProcedureServicesRegister
    {
        private readonly IServiceCollection Services;

        public ProcedureServicesRegister(IServiceCollection services) => Services = services;

        public void Register()
        {
            Services.AddScoped<IProcedureSettingsService, ProcedureSettingsService>();
            Services.AddScoped<IProcedureSecurityService, ProcedureSecurityService>();
            Services.AddScoped<IOpcUaServerService, OpcUaServerService>();
            Services.AddScoped<IOpcUaEventPublisherService, OpcUaEventPublisherService>();

            // A singleton subscription handler is shared by all requests and lives for the whole
            // application.
            Services.AddSingleton<ISubscriptionHandler, OpcUaSubscriptionHandler>();

            // The client is created when Register runs rather than on first resolution, so its
            // serializer can be set up before anything uses it.
            var opcUaClient = new OpcUaClientService();
            // The ByteArrayConverter is added to the client's serializer settings, so byte arrays
            // go through this converter in every call made with this instance.
            opcUaClient.SerializerSettings.Converters.Add(new Norlerex.Smart.Services.Hardware.Procedure.Overview.Client.CustomJsonConverters.ByteArrayConverter());
            Services.AddSingleton<IOpcUaClientService>(opcUaClient);
        }
    }
}
