/*
 * Validates the network settings form. DNS is always required, at most 46 characters, and must be
 * a dotted IPv4 address. IP address, subnet and gateway must be filled in only when DHCP is
 * unavailable or manual assignment is chosen. An assignment mode is required whenever DHCP is
 * available. Error texts are translated once, when the validator is constructed.
 */
using Norlerex.Core.Internationalisation.Language;
using FluentValidation;

namespace Norlerex.Pks.Website.Areas.Settings.Network
{
    public sealed class NetworkViewModelValidator : AbstractValidator<NetworkViewModel>
    {
        private readonly string regExValidIp4Address;
        private readonly string invalidIp4Address;

        public NetworkViewModelValidator(ITranslationService translationService)
        {
            regExValidIp4Address = @"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$";
            invalidIp4Address = "InvalidIpAddress";

            // WithMessage attaches the translated text only to the pattern check before it. Empty
            // or overlong values get FluentValidation's default messages.
            RuleFor(x => x.Dns).NotEmpty().MaximumLength(46).Matches(regExValidIp4Address).WithMessage(translationService.Translate(invalidIp4Address));

            RuleFor(x => x.SelectedAssignNetworkConfigBy).NotEmpty().When(x => x.DhcpAvailable);
            // These fields are checked only when the user has to type them: either DHCP is
            // unavailable, or manual assignment is selected.
            RuleFor(x => x.IpAddress).NotEmpty().MaximumLength(46).When(x => !x.DhcpAvailable || x.SelectedAssignNetworkConfigBy == Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model.AssignNetworkConfig.Manual).Matches(regExValidIp4Address).WithMessage(translationService.Translate(invalidIp4Address));
            RuleFor(x => x.Subnet).NotEmpty().MaximumLength(46).When(x => !x.DhcpAvailable || x.SelectedAssignNetworkConfigBy == Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model.AssignNetworkConfig.Manual).Matches(regExValidIp4Address).WithMessage(translationService.Translate(invalidIp4Address));
            RuleFor(x => x.Gateway).NotEmpty().MaximumLength(46).When(x => !x.DhcpAvailable || x.SelectedAssignNetworkConfigBy == Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model.AssignNetworkConfig.Manual).Matches(regExValidIp4Address).WithMessage(translationService.Translate(invalidIp4Address));
        }
    }
}
