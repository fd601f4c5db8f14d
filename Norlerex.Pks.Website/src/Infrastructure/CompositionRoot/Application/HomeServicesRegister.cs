/*
 * Adds the dashboard service to the collection given to the constructor as scoped, so each request
 * scope resolves its own instance.
 */
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Pks.Services.Hardware.Dashboard;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class HomeServicesRegister
    {
        private readonly IServiceCollection Services;

        public HomeServicesRegister(IServiceCollection services)
        {
            Services = services;
        }

        public void Register()
        {
            Services.AddScoped<IDashboardService, DashboardService>();
        }
    }
}
