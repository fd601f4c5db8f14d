/*
 * Hands one translation service to the static holders used by enum translation, validation
 * messages and display-name attributes, and installs it as FluentValidation's global language
 * manager. It must run before any of them is used.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation;
using Norlerex.Smart.Website.Infrastructure.Validation;

namespace Norlerex.Smart.Website.Infrastructure.Startup.Steps;

public sealed class SetTranslationServiceDependencies : IStartupStep
{
    private readonly ITranslationService TranslationService;

    public SetTranslationServiceDependencies(ITranslationService translationService)
    {
        TranslationService = translationService;
    }

    public void Execute()
    {
        EnumTranslationProvider.TranslationService = TranslationService;
        LocalizedValidation.TranslationService = TranslationService;
        LocalizedDisplayNameAttribute.TranslationService = TranslationService;
        // A process-wide setting that affects every FluentValidation validator.
        FluentValidation.ValidatorOptions.Global.LanguageManager = new FluentValidationLanguageManager(TranslationService);
    }
}
