/*
 * Validates procedure security settings with rules that apply only to the selected modes. A server
 * certificate is required unless SecurityMode is None, and a user certificate is required when
 * authenticating by certificate. A username and password are required when authenticating by
 * credentials.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;
using FluentValidation;

namespace Norlerex.Smart.WebApi.Domain.Procedure.Security.Api;

public sealed class ProcedureSecurityValidation : AbstractValidator<ProcedureSecurity>
{
    public ProcedureSecurityValidation(ITranslationService translationService)
    {
        When(x => x.General.SecurityMode != SecurityMode.None, () =>
        {
            // These messages are translated once, when the validator is constructed.
            RuleFor(x => x.General.ServerCertificate)
                .NotNull().WithMessage(translationService.Translate("ServerCertificateMustBePresent"))
                .NotEmpty().WithMessage(translationService.Translate("ServerCertificateMustBePresent"));
        });

        When(x => x.Authentication.AuthenticationMode == AuthenticationMode.ByCertificate, () =>
        {
            RuleFor(x => x.Authentication.UserCertificate)
                .NotNull().WithMessage(translationService.Translate("UserCertificateMustBePresent"))
                .NotEmpty().WithMessage(translationService.Translate("UserCertificateMustBePresent"));
        });

        When(x => x.Authentication.AuthenticationMode == AuthenticationMode.ByCredentials, () =>
        {
            // The username must be 1 to 255 characters. It and the password use FluentValidation's
            // default messages.
            RuleFor(x => x.Authentication.ProcedureUserCredential.Username).NotNull().NotEmpty().MaximumLength(255);
        });

        When(x => x.Authentication.AuthenticationMode == AuthenticationMode.ByCredentials, () =>
        {
            // For example, a four-character password passes, while "abc" or a 21-character
            // password fails.
            RuleFor(x => x.Authentication.ProcedureUserCredential.Password).NotNull().NotEmpty().Length(4, 20);
        });
    }
}
