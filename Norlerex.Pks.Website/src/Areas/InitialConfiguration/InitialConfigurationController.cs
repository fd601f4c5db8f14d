/*
 * Runs the first-start setup wizard, which anyone can reach without signing in. A non-empty
 * FirstStartupDate entry in key-value storage is the only sign that the wizard has run. Once that
 * entry exists, Index redirects to the Toolbox overview and Save answers 403. Index builds the
 * form from the current settings through the loader. ChangeLanguage switches and stores the
 * language, then sends the client to page 2. Save stores everything and writes the date, and it
 * replies, like ChangeLanguage, with JSON that holds a success flag and either a redirect URL or
 * error details with a page index.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using Norlerex.Pks.Website.Areas.InitialConfiguration.Logic;
using Norlerex.Pks.Website.Areas.InitialConfiguration.ViewModels;
using Norlerex.Pks.Website.Areas.Toolbox;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.InitialConfiguration
{
    [Area(AreaName)]
    [AllowAnonymous]
    public class InitialConfigurationController : Controller
    {
        private readonly ISettingLoader SettingLoader;
        private readonly ISettingSaver SettingSaver;
        private readonly IKeyValueStorageService KeyValueStorageService;
        private readonly IDateTimeProvider DateTimeProvider;
        private readonly ISystemMessagesService SystemMessagesService;
        public const string AreaName = "InitialConfiguration";

        public InitialConfigurationController(ISettingLoader settingLoader, ISettingSaver settingSaver, IKeyValueStorageService keyValueStorageService, IDateTimeProvider dateTimeProvider, ISystemMessagesService systemMessagesService)
        {
            SettingLoader = settingLoader;
            SettingSaver = settingSaver;
            KeyValueStorageService = keyValueStorageService;
            DateTimeProvider = dateTimeProvider;
            SystemMessagesService = systemMessagesService;
        }

        /// <summary>
        /// pageIndex chooses the wizard page the view opens on; ChangeLanguage sends 2 to resume
        /// after the language step.
        /// </summary>
        public async Task<IActionResult> Index(string returnUrl, int pageIndex = 1)
        {
            var presentKey = await KeyValueStorageService.GetValueFromKey("FirstStartupDate");
            if (!string.IsNullOrEmpty(presentKey))
                return Redirect(Url.Action("Index", "Overview", new {area = ToolboxBaseController.AreaName}));


            // Without a returnUrl, finishing the wizard leads to the Toolbox overview.
            var forwardUrl = returnUrl;
            if (string.IsNullOrEmpty(forwardUrl))
            {
                forwardUrl = Url.Action("Index", "Overview", new { area = ToolboxBaseController.AreaName });
            }


            var viewModel = (await SettingLoader.LoadSetting(forwardUrl));
            viewModel.PageIndex = pageIndex;
            return View("Index", viewModel);
        }

        public async Task<IActionResult> ChangeLanguage([FromBody] WizardViewModel model)
        {
            try
            {
                LanguageSetter.SetLanguage(model.SelectedLanguage);
                await SettingSaver.ChangeLanguage(model.SelectedLanguage);

                // The URL re-enters Index at page 2 and carries the original redirect target along
                // as returnUrl.
                return Json(new { success = true, redirectUrl = Url.Action("Index", AreaName, new { area = AreaName, pageIndex = 2, returnUrl = model.RedirectUrl }) });
            }
            catch (Exception ex)
            {
                return Json(new { success = false, pageIndex = 1, result = ex.ToString() });
            }
        }

        [HttpPost]
        public async Task<IActionResult> Save([FromBody] WizardViewModel model)
        {
            // This is the same guard as in Index, so this endpoint cannot overwrite a finished
            // setup.
            var presentKey = await KeyValueStorageService.GetValueFromKey("FirstStartupDate");
            if (!string.IsNullOrEmpty(presentKey))
                return StatusCode(403);

            if (this.ModelState.IsValid)
            {
                if (string.IsNullOrEmpty(model.RedirectUrl))
                    model.RedirectUrl = "/Toolbox/Overview";

                try
                {
                    // General settings are saved first, then the date is written, then the network
                    // settings. If the network step throws, the date is already stored, so Index
                    // and Save then treat setup as finished.
                    await SettingSaver.Save(model);

                    // Later checks only test whether the value is present, so the
                    // culture-dependent short date format does not change the guard.
                    await KeyValueStorageService.CreateOrUpdateKey(new Services.Hardware.Internal.KeyValueStorage.Model.KeyValue("FirstStartupDate", DateTimeProvider.CurrentDateTime.ToShortDateString()));
                    await SettingSaver.SaveNetworkSettings(model);

                    return Json(new { success = true, redirectUrl = model.RedirectUrl });
                }
                catch (Exception ex)
                {
                    // A gateway failure returns its own error description instead of the full
                    // exception text.
                    if (ex is GatewayFailedException exception)
                    {
                        return Json(new { success = false, pageIndex = 1, result = exception.Error.Description});
                    }

                    return Json(new { success = false, pageIndex = 1, result = ex.ToString() });
                }
            }

            // Each ModelState entry becomes a camel-cased key with an Error suffix, its
            // comma-joined messages and its field's wizard page; for example, errors on Password
            // and Gateway give pages 3 and 5.
            var errorsFormModelState = ModelState.Select(x => new { property = x.Key.ToCamelCase()+"Error", message = string.Join(",", x.Value.Errors.Select(errorEntry => errorEntry.ErrorMessage)), pageIndex = GetPageErrorOnProperty(x.Key) }).ToList();
            // The client is sent to the lowest failing page, 3 in that example, and each message
            // carries its page's element id, such as page3Error.
            return Json(new { success = false, pageIndex = errorsFormModelState.Min(x => x.pageIndex), result = errorsFormModelState.Select(x => new { key = x.property, message = x.message, pageId = $"page{x.pageIndex}Error" }) });
        }

        



        /// <summary>
        /// Maps a bound property name to the wizard page that holds its field, ignoring case; an
        /// unknown name falls back to page 1.
        /// </summary>
        private static int GetPageErrorOnProperty(string key)
        {
            switch (key.ToLower(CultureInfo.InvariantCulture))
            {
                case "selectedlanguage":
                    return 1;
                case "devicename":
                    return 2;
                case "password":
                case "confirmpassword":
                    return 3;
                case "operatingmode":
                    return 4;
                case "dns":
                case "subnet":
                case "gateway":
                case "ipaddress":
                    return 5;
                default:
                    return 1;
            }
        }

        public IActionResult Skip(string redirectUrl)
        {
            return Redirect(redirectUrl);
        }
    }
}
