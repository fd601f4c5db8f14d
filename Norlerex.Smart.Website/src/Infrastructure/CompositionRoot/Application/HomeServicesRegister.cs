/*
 * Adds the dashboard service to the shared service collection as a scoped registration, giving one
 * instance per request, once Register is called after construction.
 */
using Norlerex.Smart.Services.Hardware.Dashboard;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot.Application;

public sealed class HomeServicesRegister
{
    private readonly IServiceCollection Services;

    public HomeServicesRegister(IServiceCollection services)
    {
        Services = services;
    }

    public void Register()
    {
        _ = Services.AddScoped<IDashboardService, DashboardService>();
    }
}
