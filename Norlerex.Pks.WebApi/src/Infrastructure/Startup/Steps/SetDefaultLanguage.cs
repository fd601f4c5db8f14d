/*
 * At startup, applies the system language stored in the general settings to the translation
 * service. The setting is read through IGeneralSettingsServiceDb and passed unchanged to
 * TranslationService.ChangeLanguage, which comes from the statically imported Infrastructures
 * class.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using static Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations.Infrastructure.Infrastructures;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public sealed class SetDefaultLanguage : IAsyncStartupStep
    {
        private readonly IServiceProvider ServiceProvider;

        public int StepNumber { get { return 999; } }

        public IApplicationBuilder AppBuilder { get; set; }

        public SetDefaultLanguage(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public Task Execute()
        {
            // GetService returns null for a missing registration, and nothing here catches the
            // exception that follows.
            var service = ServiceProvider.GetService<IGeneralSettingsServiceDb>();
            var generalSetting = service.GetGeneralSetting();
            TranslationService.ChangeLanguage(generalSetting.SystemLanguage);

            return Task.CompletedTask;
        }
    }
}
