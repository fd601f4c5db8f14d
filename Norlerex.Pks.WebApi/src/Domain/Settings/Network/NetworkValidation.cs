using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using FluentValidation;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Norlerex.Pks.WebApi.Domain.Settings.Network
{
    public sealed class NetworkValidation : AbstractValidator<NetworkSettingStatic>
    {
        private readonly Regex RegExValidIp4Address;
        private const string InvalidIp4Address = "InvalidIpAddress";

        public NetworkValidation(ITranslationService translationService)
        {
            RegExValidIp4Address = new Regex(@"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-4])$", RegexOptions.Compiled);

            RuleFor(x => x.Dns)
                .NotEmpty()
                .MaximumLength(46)
                .Matches(RegExValidIp4Address)
                .WithMessage(translationService.Translate(InvalidIp4Address));


            RuleFor(x => x.AssignNetworkConfigBy)
                .NotEmpty()
                .When(x => x.DhcpAvailable);

            // Each When covers the rules chained before it. Matches comes after the last When, so
            // it is not covered by the DHCP condition.
            RuleFor(x => x.IpAddress)
                .NotEmpty()
                .When(x => x.DhcpAvailable == false || x.AssignNetworkConfigBy == AssignNetworkConfig.Manual)
                .MaximumLength(46)
                .When(x => x.DhcpAvailable == false || x.AssignNetworkConfigBy == AssignNetworkConfig.Manual)
                .Matches(RegExValidIp4Address)
                .WithMessage(translationService.Translate(InvalidIp4Address));


            RuleFor(x => x.Subnet)
                .NotEmpty()
                .When(x => x.DhcpAvailable == false || x.AssignNetworkConfigBy == AssignNetworkConfig.Manual)
                .MaximumLength(46)
                .When(x => x.DhcpAvailable == false || x.AssignNetworkConfigBy == AssignNetworkConfig.Manual)
                .Matches(RegExValidIp4Address)
                .WithMessage(translationService.Translate(InvalidIp4Address));

            RuleFor(x => x.Gateway)
                .NotEmpty()
                .When(x => x.DhcpAvailable == false || x.AssignNetworkConfigBy == AssignNetworkConfig.Manual)
                .MaximumLength(46)
                .When(x => x.DhcpAvailable == false || x.AssignNetworkConfigBy == AssignNetworkConfig.Manual)
                .Matches(RegExValidIp4Address)
                .WithMessage(translationService.Translate(InvalidIp4Address));

            // Custom validation logic
            RuleFor(x => x)
                .Custom((settings, context) =>
                {
                    // Both checks run whether or not the property rules above passed.
                    IpAndGatewayMustNotEndWithZero(settings, context, translationService);
                    IsSameSubnet(settings, context, translationService);

                });
        }

        /// <summary>
        /// Adds an error for IP or Gateway if the address is not parseable
        /// or consists of zeros only
        /// </summary>
        private static void IpAndGatewayMustNotEndWithZero(NetworkSettingStatic settings,ValidationContext<NetworkSettingStatic> context,ITranslationService translationService)
        {
            if (!string.IsNullOrEmpty(settings.IpAddress) && CheckIfEndsWithZero(settings.IpAddress))
            {
                context.AddFailure(translationService.Translate("IpAddressMustNotEndWithZero"));
            }

            if (!string.IsNullOrEmpty(settings.Gateway) && CheckIfEndsWithZero(settings.Gateway))
            {
                context.AddFailure(translationService.Translate("GatewayAddressMustNotEndWithZero"));
            }
        }

        /// <summary>
        /// Returns true if the string is no IP address or all octets are 0
        /// </summary>
        private static bool CheckIfEndsWithZero(string ip)
        {
            var isIp = IPAddress.TryParse(ip, out var ipAddress);
            // A value that does not parse counts as a failure.
            if (!isIp) return true;
            var bytes = ipAddress.GetAddressBytes();
            if (bytes.SkipLast(1).All(b => b == 0) && bytes[3] == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validate, that the Gateway is in the same subnet als IP.
        /// No error, if one of ip, subnet, gateway, dns is empty or ip, subnet, gateway is no address
        /// </summary>
        private static void IsSameSubnet(NetworkSettingStatic settings, ValidationContext<NetworkSettingStatic> context, ITranslationService translationService)
        {
            // The subnet check is skipped when any one of the four values is empty, or one of the
            // three it compares is no address; the rules above report those.
            if (!IPAddress.TryParse(settings.IpAddress, out _) ||
                !IPAddress.TryParse(settings.Subnet, out _) ||
                !IPAddress.TryParse(settings.Gateway, out _) ||
                string.IsNullOrEmpty(settings.Dns))
            {
                return;
            }

            if (!CheckWhetherInSameNetwork(settings.IpAddress, settings.Gateway, settings.Subnet))
            {
                context.AddFailure("Gateway", translationService.Translate("IpAndGateWayAndDnsMustBeInTheSameSubnet"));
            }
        }

        /// <summary>
        /// Calculate, whether the second IP is in the same network als the first IP
        /// </summary>
        private static bool CheckWhetherInSameNetwork(string firstIp, string secondIp, string subNet)
        {
            var subnetAsUInt = ConvertIpToUInt(subNet);
            var firstIpAsUInt = ConvertIpToUInt(firstIp);
            var secondIpAsUint = ConvertIpToUInt(secondIp);

            var firstNetwork = firstIpAsUInt & subnetAsUInt;

            var secondNetwork = secondIpAsUint & subnetAsUInt;

            if (firstNetwork == secondNetwork)
                return true;
            else
                return false;
        }

        public static uint ConvertIpToUInt(string ipAddress)
        {
            // Parse throws on input that is not an address. Only the first four address bytes are
            // used.
            var address = IPAddress.Parse(ipAddress);

            var bytes = address.GetAddressBytes();

            var result = (uint)bytes[3] << 24;
            result += (uint)bytes[2] << 16;
            result += (uint)bytes[1] << 8;
            result += bytes[0];

            return result;
        }
    }
}
