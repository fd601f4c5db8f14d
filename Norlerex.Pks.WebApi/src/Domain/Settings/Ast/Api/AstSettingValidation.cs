/*
 * Validates a submitted AST setting: an enabled setting needs a remote address, and any address
 * given must have the dotted IPv4 form.
 */
using System.Linq;
using Norlerex.Core.Internationalisation.Language;
using FluentValidation;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage;

namespace Norlerex.Pks.WebApi.Domain.Settings.Ast.Api
{
    public sealed class AstSettingValidation : AbstractValidator<AstSetting>
    {
        private const string InvalidIp4Address = "InvalidIpAddress";

        public AstSettingValidation(ITranslationService translationService)
        {
            RuleFor(x => x).Custom((x, context) =>
            {
                if (x.IsEnabled && string.IsNullOrEmpty(x.RemoteAddress))
                {
                    context.AddFailure(translationService.Translate("AstSettingMustHaveRemoteAddressIfIsEnabled"));
                }
            });

            RuleFor(x => x.RemoteAddress).Must(IsValidIpV4Address).WithMessage(translationService.Translate(InvalidIp4Address));
        }

        public bool IsValidIpV4Address(string value)
        {
            // An empty address passes here, so an enabled setting without an address is reported
            // only by the custom rule above.
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            var bytesQueue = value.Split('.');

            if (bytesQueue.Length != 4)
            {
                return false;
            }

            return bytesQueue.All(r => byte.TryParse(r, out _));
        }
    }
}
