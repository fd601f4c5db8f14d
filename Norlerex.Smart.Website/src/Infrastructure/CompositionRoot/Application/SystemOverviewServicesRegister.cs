/*
 * Registers the system messages and system data services as scoped, giving each request scope its
 * own instances.
 */
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class SystemOverviewServicesRegister
    {
        private readonly IServiceCollection Services;

        public SystemOverviewServicesRegister(IServiceCollection services) => Services = services;

        public void Register()
        {
            Services.AddScoped<ISystemMessagesService, SystemMessagesService>();
            Services.AddScoped<ISystemDataService, SystemDataService>();
        }
    }
}
