/*
 * Defines the data the setup wizard exchanges and the FluentValidation rules that apply to it.
 * SettingLoader fills the model for display, and the controller receives it back as JSON in Save
 * and ChangeLanguage, where it reads the language, the redirect target and the settings.
 */
using Norlerex.Core.Internationalisation.Language;

using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using FluentValidation;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;

namespace Norlerex.Pks.Website.Areas.InitialConfiguration.ViewModels
{
    public class WizardViewModel
    {
        /// <summary>
        /// The validator uses this constant as the upper bound for the device name's length.
        /// </summary>
        public const int MaxLengthDeviceName = 32;

        /// <summary>
        /// Null when freshly loaded; the controller sets it to the page the view should show.
        /// </summary>
        public int? PageIndex { get; set; }
        public string RedirectUrl { get; set; }

        [LocalizedDisplayName("GeneralDeviceName")]
        public string DeviceName { get; set; }

        [LocalizedDisplayName("GeneralSelectedLanguage")]
        public string SelectedLanguage { get; set; }

        [LocalizedDisplayName("NetworkViewModelDns")]
        public string Dns { get; set; }

        [LocalizedDisplayName("NetworkViewModelIpAddress")]
        public string IpAddress { get; set; }

        [LocalizedDisplayName("NetworkViewModelSubnet")]
        public string Subnet { get; set; }

        [LocalizedDisplayName("NetworkViewModelGateway")]
        public string Gateway { get; set; }

        [LocalizedDisplayName("CommonNewPassword")]
        public string Password { get; set; }

        [LocalizedDisplayName("CommonConfirmedPassword")]
        public string ConfirmPassword { get; set; }

        public IEnumerable<SelectListItem> SelectableLanguages { get; set; }
        public IEnumerable<SelectListItem> SelectableOperatingModes { get; set; }

        [LocalizedDisplayName("OperatingMode")]
        public OperatingMode OperatingMode { get; set; }

        /// <summary>
        /// Neither the loader nor the validator sets or checks this value.
        /// </summary>
        [LocalizedDisplayName("dateTime")]

        public DateTime DateTime { get; set; }

        /// <summary>
        /// Both password values appear as *** in the text; every other field is written out as it
        /// is.
        /// </summary>
        public override string ToString()
        {
            return
                $"PageIndex: {PageIndex}; "+
                $"MaxLengthDeviceName: {MaxLengthDeviceName}; "+
                "RedirectUrl: " + RedirectUrl + "; DeviceName: " + DeviceName + "; SelectedLanguage: " + SelectedLanguage + "; " +
                $"OperatingMode: {OperatingMode}; "+
                "Dns: " + Dns + "; IpAddress: " + IpAddress + "; Subnet: " + Subnet + "; Gateway: " + Gateway + "; Password: ***; ConfirmPassword: ***; " +
                $"DateTime: {DateTime}; ";
        }
    }

    public class WizardViewModelValidator : AbstractValidator<WizardViewModel>
    {
        private readonly string RegExValidIp4Address;

        private readonly string InvalidIp4Address;


        public WizardViewModelValidator(ITranslationService translationService)
        {
            RegExValidIp4Address = "^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-4])$";
            InvalidIp4Address = "InvalidIpAddress";

            // DeviceName may hold 1 to 32 characters; the password length limits come from User.
            RuleFor(x => x.DeviceName).NotEmpty().MaximumLength(WizardViewModel.MaxLengthDeviceName);
            RuleFor(x => x.Password).NotEmpty().Length(User.MinPasswdLength, User.MaxPasswdLength);
            RuleFor(x => x.ConfirmPassword).NotEmpty().Length(User.MinPasswdLength, User.MaxPasswdLength);

            // WithMessage replaces only the message of the pattern check just before it, so an
            // empty value still gets the default NotEmpty message. The texts are translated once,
            // when the validator is built.
            RuleFor(x => x.Dns).NotEmpty().MaximumLength(46).Matches(RegExValidIp4Address).WithMessage(translationService.Translate(InvalidIp4Address));

            RuleFor(x => x.IpAddress).NotEmpty().Matches(RegExValidIp4Address).WithMessage(translationService.Translate(InvalidIp4Address));
            RuleFor(x => x.Subnet).NotEmpty().Matches(RegExValidIp4Address).WithMessage(translationService.Translate(InvalidIp4Address));
            RuleFor(x => x.Gateway).NotEmpty().Matches(RegExValidIp4Address).WithMessage(translationService.Translate(InvalidIp4Address));
            
            // A second rule chain for ConfirmPassword adds a 100-character cap and requires the
            // value to equal Password, with its own translated message.
            RuleFor(x => x.ConfirmPassword).NotEmpty().MaximumLength(100).Equal(x => x.Password).WithMessage(translationService.Translate("ValidationConfirmPasswordDoesNotMatchNewPassword"));
            
            
        }

    }
}
