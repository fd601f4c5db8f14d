/*
 * Hands the one injected translation service to every static holder that needs it and installs a
 * FluentValidation language manager built on it. Must run before any of those statics are read,
 * since they hold null until then.
 */
namespace Norlerex.Pks.Website.Infrastructure.Startup.Steps;

using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation;
using Norlerex.Pks.Website.Infrastructure.Validation;
using FluentValidation;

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
        // Global, so it affects every FluentValidation validator in the process.
        ValidatorOptions.Global.LanguageManager = new FluentValidationLanguageManager(TranslationService);
    }
}
