/*
 * Checks posted procedure settings with FluentValidation. The server port must lie strictly
 * between 1024 and 65535, so 1025 through 65534 pass while 1024 and 65535 fail.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Procedure.Settings.Model;
using FluentValidation;

namespace Norlerex.Smart.WebApi.Domain.Procedure.Settings.Api;

public sealed class ProcedureSettingsValidation : AbstractValidator<ProcedureSetting>
{
    private const int WellKnownPortLimit = 1024;

    public ProcedureSettingsValidation(ITranslationService translationService)
    {
        RuleFor(x => x.ServerPort).GreaterThan(WellKnownPortLimit).LessThan(65535)
            .WithMessage(translationService.Translate("InvalidServerPort"));
    }
}
