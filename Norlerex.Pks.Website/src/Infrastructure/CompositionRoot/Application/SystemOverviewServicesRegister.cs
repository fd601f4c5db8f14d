using Microsoft.Extensions.DependencyInjection;

using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemData;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application
{
    /// <summary>
    /// Registers the system overview services for system messages and system data.
    /// </summary>
    public sealed class SystemOverviewServicesRegister
    {
        private readonly IServiceCollection Services;

        public SystemOverviewServicesRegister(IServiceCollection services)
        {
            Services = services;
        }

        public void Register()
        {
            // Both are scoped to the request.
            Services.AddScoped<ISystemMessagesService, SystemMessagesService>();
            Services.AddScoped<ISystemDataService, SystemDataService>();
        }
    }
}
