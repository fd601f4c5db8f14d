/*
 * FluentValidation rules for the fieldbus form that check only the fields the selected mode sends.
 * IP address, subnet and gateway are required and limited to 46 characters for EtherNet/IP and
 * Profinet. The station name is checked for Profinet, and the Profibus address must lie between 1
 * and 125 for the Profibus type. Error texts are translated once, when the validator is built.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using FluentValidation;

namespace Norlerex.Pks.Website.Areas.Settings.Fieldbus
{
    public class FieldbusSettingViewModelValidator : AbstractValidator<FieldbusSettingViewModel>
    {
        private const string InvalidIp4Address = "InvalidIpAddress";
        private const string InvalidProfibusAddress = nameof(InvalidProfibusAddress);
        private const string InvalidStationName = nameof(InvalidStationName);

        private readonly string regExValidIp4Address;

        public FieldbusSettingViewModelValidator(ITranslationService translationService)
        {
            // Dotted IPv4 with exactly four octets, each 0 to 255 with no leading zeros; an octet
            // written as 256 or 01 fails, as does a value with only three octets.
            regExValidIp4Address = @"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$";

            ConfigureIpAddress(translationService);
            ConfigureSubnet(translationService);
            ConfigureGateway(translationService);
            ConfigureStationName(translationService);
            ConfigureProfibusAddress(translationService);
        }

        private void ConfigureIpAddress(ITranslationService translationService)
        {
            // Each When applies to every validator before it in the chain, so NotEmpty and
            // MaximumLength run only for EtherNet/IP or Profinet. The translated message belongs
            // to the Matches check; the other two keep their default messages.
            RuleFor(x => x.IpAddress)
                .NotEmpty()
                .When(IsEthernetWithIpSettings)

                .MaximumLength(46)
                .When(IsEthernetWithIpSettings)

                .Matches(regExValidIp4Address)
                .WithMessage(translationService.Translate(InvalidIp4Address));
        }

        private void ConfigureSubnet(ITranslationService translationService)
        {
            // Same chain as the IP address, applied to the subnet mask with the same message key.
            RuleFor(x => x.Subnet)
                .NotEmpty()
                .When(IsEthernetWithIpSettings)

                .MaximumLength(46)
                .When(IsEthernetWithIpSettings)

                .Matches(regExValidIp4Address)
                .WithMessage(translationService.Translate(InvalidIp4Address));
        }

        private void ConfigureGateway(ITranslationService translationService)
        {
            // Same chain again for the gateway.
            RuleFor(x => x.Gateway)
                .NotEmpty()
                .When(IsEthernetWithIpSettings)

                .MaximumLength(46)
                .When(IsEthernetWithIpSettings)

                .Matches(regExValidIp4Address)
                .WithMessage(translationService.Translate(InvalidIp4Address));
        }

        private void ConfigureStationName(ITranslationService translationService)
        {
            // Required and at most 63 characters, only for Profinet; the translated message is
            // attached to the length check.
            RuleFor(x => x.StationName)
                .NotEmpty()
                .When(IsProfinet)
                .MaximumLength(63)
                .When(IsProfinet)
                .WithMessage(translationService.Translate(InvalidStationName));
        }

        private void ConfigureProfibusAddress(ITranslationService translationService)
        {
            // For the Profibus type, 0 fails the lower bound and 126 fails the upper one, each
            // with the same translated message.
            RuleFor(x => x.ProfibusAddress)
                .GreaterThanOrEqualTo(1)
                .When(IsProfibusMaster)
                .WithMessage(translationService.Translate(InvalidProfibusAddress))

                .LessThanOrEqualTo(125)
                .When(IsProfibusMaster)

                .WithMessage(translationService.Translate(InvalidProfibusAddress));
        }

        /// <summary>
        /// True in network mode for the two Ethernet types that carry IP settings; EtherCAT is
        /// excluded, just as FillNetwork sends no addresses for it.
        /// </summary>
        private static bool IsEthernetWithIpSettings(FieldbusSettingViewModel x)
        {
            return x.SelectedFieldbusMode == FieldbusMode.FbNetwork &&
                (
                    x.SelectedFieldbusEthernetType == FbEthernetType.FbTypeEthernetIp ||
                    x.SelectedFieldbusEthernetType == FbEthernetType.FbTypeProfinet
                );
        }

        /// <summary>
        /// Network mode with Profinet, the only type that sends station data.
        /// </summary>
        private static bool IsProfinet(FieldbusSettingViewModel x)
        {
            return x.SelectedFieldbusMode == FieldbusMode.FbNetwork &&
                x.SelectedFieldbusEthernetType == FbEthernetType.FbTypeProfinet;
        }

        /// <summary>
        /// Fieldbus mode with the Profibus type; other fieldbus types skip the address range check.
        /// </summary>
        private static bool IsProfibusMaster(FieldbusSettingViewModel x)
        {
            return x.SelectedFieldbusMode == FieldbusMode.FbFieldbus &&
                x.SelectedFieldbusFieldbusType == FbFieldbusType.FbTypeProfibus;
        }
    }
}
