/*
 * Carries the wizard's state between the view and the controller, including the current page, the
 * redirect target, the device name, the language, the new password with its confirmation, and the
 * language choices. The labels come from localised resource keys.
 */
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Smart.Website.Areas.InitialConfiguration.ViewModels;

public class WizardViewModel
{
    /// <summary>
    /// The constant is included in ToString output alongside the instance values.
    /// </summary>
    public const int MaxLengthDeviceName = 32;

    /// <summary>
    /// Left null by the loader, then set by the controller's Index from the requested page.
    /// </summary>
    public int? PageIndex { get; set; }

    public Uri RedirectUrl { get; set; }

    [LocalizedDisplayName("GeneralDeviceName")]
    public string DeviceName { get; set; }

    [LocalizedDisplayName("GeneralSelectedLanguage")]
    public string SelectedLanguage { get; set; }

    [LocalizedDisplayName("CommonNewPassword")]
    public string Password { get; set; }

    [LocalizedDisplayName("CommonConfirmedPassword")]
    public string ConfirmPassword { get; set; }

    public IEnumerable<SelectListItem> SelectableLanguages { get; set; }

    [LocalizedDisplayName("dateTime")]
    public DateTime DateTime { get; set; }

    /// <summary>
    /// Passwords are masked: a null value prints as empty, and any other value, even an empty
    /// string, prints as "***".
    /// </summary>
    public override string ToString() => $"PageIndex: {PageIndex}; " +
                                         $"MaxLengthDeviceName: {MaxLengthDeviceName}; " +
                                         $"RedirectUrl: {RedirectUrl}; " +
                                         $"DeviceName: {DeviceName}; " +
                                         $"SelectedLanguage: {SelectedLanguage}; " +
                                         $"Password: {(Password == null ? "" : "***")}; " +
                                         $"ConfirmPassword: {(ConfirmPassword == null ? "" : "***")}; " +
                                         $"DateTime: {DateTime}; ";
}
