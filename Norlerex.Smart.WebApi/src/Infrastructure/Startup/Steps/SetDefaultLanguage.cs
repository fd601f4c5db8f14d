/*
 * Reads the stored general settings at startup and switches the shared translation service to
 * their system language, so translated text uses that language from then on.
 */
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations.Infrastructure;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Steps;

public sealed class SetDefaultLanguage : IAsyncStartupStep {
    private readonly IServiceProvider ServiceProvider;
    public int StepNumber { get => 999; }
    public IApplicationBuilder AppBuilder { get; set; }

    public SetDefaultLanguage(IServiceProvider serviceProvider) {
        ServiceProvider = serviceProvider;
    }

    public Task Execute() {
        var generalSettingsService = ServiceProvider.GetService<IGeneralSettingsServiceDb>();
        var defaultSetting = generalSettingsService.GetGeneralSetting();

        // TranslationService is reached through a static member of Infrastructures rather than
        // injection, so the change affects every user of that shared instance.
        Infrastructures.TranslationService.ChangeLanguage(defaultSetting.SystemLanguage);
        return Task.CompletedTask;
    }
}
