/*
 * Registers the setting saver and loader of the initial configuration area as scoped services, so
 * each request scope gets its own pair.
 */
using Norlerex.Smart.Website.Areas.InitialConfiguration.Logic;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class InitialConfigurationServicesRegister
    {
        private readonly IServiceCollection Services;

        public InitialConfigurationServicesRegister(IServiceCollection services) => Services = services;

        public void Register()
        {
            Services.AddScoped<ISettingSaver, SettingSaver>();
            Services.AddScoped<ISettingLoader, SettingLoader>();
        }
    }
}
