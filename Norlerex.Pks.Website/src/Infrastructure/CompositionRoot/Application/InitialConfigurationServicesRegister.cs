/*
 * Registers the saver and loader of the initial configuration area as scoped services on the
 * collection passed to the constructor.
 */
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Pks.Website.Areas.InitialConfiguration.Logic;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class InitialConfigurationServicesRegister
    {
        private readonly IServiceCollection Services;

        public InitialConfigurationServicesRegister(IServiceCollection services)
        {
            Services = services;
        }

        public void Register()
        {
            Services.AddScoped<ISettingSaver, SettingSaver>();
            Services.AddScoped<ISettingLoader, SettingLoader>();
        }
    }
}
