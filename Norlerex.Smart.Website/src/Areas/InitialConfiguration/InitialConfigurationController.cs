/*
 * Runs the first-start setup wizard, which anonymous users can reach, and uses the
 * "FirstStartupDate" entry in key-value storage as its done flag. Index shows the wizard only
 * while that entry is empty or absent, and otherwise redirects to the home area. ChangeLanguage
 * applies and stores the chosen language and answers with the URL of page 2. Save validates the
 * model, checks the flag again, stores the settings and then writes the current date under the
 * flag. The JSON actions answer with success, a result and, on failure, the wizard page the client
 * should show.
 */
using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage;
using Norlerex.Smart.Website.Areas.Home;
using Norlerex.Smart.Website.Areas.InitialConfiguration.Logic;
using Norlerex.Smart.Website.Areas.InitialConfiguration.ViewModels;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage.Model;
using Norlerex.Smart.Services.Infrastructure.Exceptions;
using Kendo.Mvc.Extensions;
namespace Norlerex.Smart.Website.Areas.InitialConfiguration;


[Area(AreaName)]
[AllowAnonymous]
public class InitialConfigurationController : Controller
{
    public const string AreaName = "InitialConfiguration";

    private readonly ISettingLoader SettingLoader;
    private readonly ISettingSaver SettingSaver;
    private readonly IKeyValueStorageService KeyValueStorageService;
    private readonly IDateTimeProvider DateTimeProvider;

    public InitialConfigurationController(ISettingLoader settingLoader, ISettingSaver settingSaver, IKeyValueStorageService keyValueStorageService, IDateTimeProvider dateTimeProvider)
    {
        SettingLoader = settingLoader;
        SettingSaver = settingSaver;
        KeyValueStorageService = keyValueStorageService;
        DateTimeProvider = dateTimeProvider;
    }

    /// <summary>
    /// pageIndex picks the wizard page to show and defaults to the first page. returnUrl is passed
    /// through the view model so later steps know where to go.
    /// </summary>
    public async Task<IActionResult> Index(Uri? returnUrl, int pageIndex = 1)
    {
        string? presentKey = await KeyValueStorageService.GetValueFromKey("FirstStartupDate");

        if (string.IsNullOrEmpty(presentKey)) 
        { 
            // Without a returnUrl, the target falls back to the home area's Index URL, built as
            // relative-or-absolute so that a plain path is accepted.
            Uri forwardUrl = returnUrl ?? new Uri(Url.Action("Index", "Home", new { area = HomeBaseController.AreaName })!, UriKind.RelativeOrAbsolute);
            
            //load settings
            WizardViewModel setting = await SettingLoader.LoadSetting(forwardUrl);

            //set view model
            setting.PageIndex = pageIndex;

            //load view
            return View("Index", setting);
        }

        // No wizard needed
        return Redirect(Url.Action("Index", "Home", new { area = HomeBaseController.AreaName } )!);
    }

    /// <summary>
    /// On success the result is the Index URL for page 2, with the model's RedirectUrl carried
    /// along as returnUrl. On any exception it returns page 1 with the exception text.
    /// </summary>
    public async Task<IActionResult> ChangeLanguage([FromBody] WizardViewModel model)
    {
        try
        {
            // The language is applied through LanguageSetter first, and then persisted through the
            // settings saver.
            LanguageSetter.SetLanguage(model.SelectedLanguage);
            await SettingSaver.ChangeLanguage(model.SelectedLanguage);

            return Json(new
            {
                success = true,
                result = Url.Action("Index", AreaName, new { area = AreaName, pageIndex = 2, returnUrl = model.RedirectUrl })
            });
        }
        catch (Exception ex)
        {
            return Json(new
            {
                success = false,
                pageIndex = 1,
                result = ex.ToString()
            });
        }
    }

    [HttpPost]
    public async Task<IActionResult> Save([FromBody] WizardViewModel model)
    {
        if (!ModelState.IsValid)
        {
            // Each ModelState entry becomes a camel-cased property name with an "Error" suffix,
            // its messages joined by commas, and the wizard page that owns the property.
            var errorsFormModelState = ModelState.Select(x => new
            {
                property = $"{x.Key.ToCamelCase()}Error",
                message = string.Join(",", x.Value.Errors.Select(errorEntry => errorEntry.ErrorMessage)),
                pageIndex = GetPageErrorOnProperty(x.Key)
            }).ToList();

            return Json(new
            {
                success = false,
                pageIndex = errorsFormModelState.Min(x => x.pageIndex),
                result = errorsFormModelState.Select(x => new
                {
                    x.property,
                    x.message,
                    id = $"page{x.pageIndex}Error"
                })
            });
        }

        string? presentKey = await KeyValueStorageService.GetValueFromKey("FirstStartupDate");
        // Once the flag is set, Save answers 401, so the wizard can only complete once.
        if (!string.IsNullOrEmpty(presentKey)) return Unauthorized();

        // Any missing or non-local redirect target is replaced with the relative path
        // "/Home/Home".
        if (model.RedirectUrl == null || !Url.IsLocalUrl(model.RedirectUrl.ToString())) model.RedirectUrl = new Uri("/Home/Home", UriKind.Relative);

        try
        {
            // Settings are stored before the flag is written. If saving throws, the flag stays
            // unset and the wizard can be submitted again.
            await SettingSaver.Save(model);
            await KeyValueStorageService.CreateOrUpdateKey(new KeyValue("FirstStartupDate", DateTimeProvider.CurrentDateTime.ToShortDateString()));

            return Json(new
            {
                success = true,
                result = model.RedirectUrl
            });
        }
        catch (Exception ex)
        {
            // A GatewayFailedException returns its error description, and any other exception
            // returns its full text. Both send the client back to page 1.
            return ex is GatewayFailedException gatewayFailedException
                ? Json(new { success = false, pageIndex = 1, result = gatewayFailedException.Error.Description})
                : Json(new { success = false, pageIndex = 1, result = ex.ToString() });
        }
    }

    /// <summary>
    /// Matches property names without regard to case, so "ipAddress" becomes "IPADDRESS" and maps
    /// to page 5. Unknown keys fall back to page 1.
    /// </summary>
    private static int GetPageErrorOnProperty(string key)
    {
        switch (key.ToUpperInvariant())
        {
            case "SELECTEDLANGUAGE": return 1;
            case "DEVICENAME": return 2;
            case "PASSWORD": return 3;
            case "CONFIRMPASSWORD": return 3;
            case "OPERATINGMODE": return 4;
            case "DNS":
            case "SUBNET":
            case "GATEWAY":
            case "IPADDRESS": return 5;
            default: return 1;
        }
    }

    /// <summary>
    /// Redirects only to local URLs and otherwise goes to the home area's Index.
    /// </summary>
    public IActionResult Skip(string redirectUrl) => Url.IsLocalUrl(redirectUrl)
        ? LocalRedirect(redirectUrl)
        : Redirect(Url.Action("Index", "Home", new { area = HomeBaseController.AreaName })!);

}
