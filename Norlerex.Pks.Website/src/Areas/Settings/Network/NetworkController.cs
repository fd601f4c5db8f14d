/*
 * Serves the network settings page: Index loads the stored network setting, turns it into a view
 * model and remembers its IP address, and Edit validates a posted model, saves it and answers with
 * plain text instead of a view. The posted answer is "saved", "ip:" followed by the new address
 * when it differs from the address Index last remembered, or error text joined with "<br />". The
 * comparison depends on Index having run before Edit.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Mvc.Core.Extensions.Alerts;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Pks.Services.Infrastructure.Exceptions;

namespace Norlerex.Pks.Website.Areas.Settings.Network
{
    public sealed class NetworkController : SettingsBaseController
    {
        private readonly ITranslationService TranslationService;

        private readonly INetworkSettingsService NetworkSettingsService;
        /// <summary>
        /// Static, so one value is shared by every controller instance and request; it holds
        /// whatever address the most recent Index call loaded and is null until Index has run once.
        /// </summary>
        private static string IpAddress;

        public NetworkController(ITranslationService translationService,
            INetworkSettingsService networkSettingsService)
        {
            TranslationService = translationService;
            NetworkSettingsService = networkSettingsService;
        }

        [HttpGet]
        public async Task<IActionResult> Index(string message, AlertType alertType )
        {
            try
            {
                NetworkViewModel networkViewModel = await CreateViewModel();
                FillSelectableItemLists(networkViewModel);
                IpAddress = networkViewModel.IpAddress;

                // A message is translated and attached only for Error or Success; any other alert
                // type shows the page without an alert.
                if (alertType == AlertType.Error)
                    return View(nameof(Index), networkViewModel).WithFailure(TranslationService.Translate(message));

                else if(alertType == AlertType.Success)
                    return View(nameof(Index), networkViewModel).WithSuccess(TranslationService.Translate(message));

                else
                    return View(nameof(Index), networkViewModel);
            }
            catch (Exception e)
            {
                // Rendered without a model, so the view gets no loaded setting and no selectable
                // list.
                return View(nameof(Index)).WithFailure(TranslationService, e);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(NetworkViewModel model)
        {
            FillSelectableItemLists(model);
            if (!ModelState.IsValid)
            {
                // Flattens every field's error messages into one list; for example, two invalid
                // fields give two messages joined by "<br />".
                var query = ModelState.Values.SelectMany(state => state.Errors, (state, error) => error.ErrorMessage);
                List<string> errorList = query.ToList();

                var errorString =  string.Join("<br />", errorList);

                return Content(errorString);
            }

            try
            {
                var networkSetting = model.ToNetworkSetting();
                await NetworkSettingsService.SaveNetworkSetting(networkSetting);

                // If Index loaded address A and the form posts B, the answer is "ip:B"; posting A
                // again gives "saved". While the static field is still null, any non-null posted
                // address gives the "ip:" answer.
                if (model.IpAddress != IpAddress)
                {
                    return Content("ip:" + model.IpAddress);
                }
                else
                {
                    return Content("saved");
                }
            }
            catch (GatewayFailedException e)
            {
                // Gateway failures carry a list of errors, and their descriptions are joined the
                // same way as validation messages.
                var errors = e.Error.Errors.Select(c => c.Description);
                var errorString = string.Join("<br />", errors);
                return Content(errorString);
            }
            catch (Exception e)
            {
                // Any other failure answers with the exception message, so the client gets error text.
                return Content(e.Message);
            }
        }

        private async Task<NetworkViewModel> CreateViewModel()
        {
            var saved = await NetworkSettingsService.GetNetworkSetting();
            var model = new NetworkViewModel();

            model.SelectedAssignNetworkConfigBy = saved.AssignNetworkConfigBy;
            model.DhcpAvailable = saved.DhcpAvailable;

            model.Dns = saved.Dns;

            // Only a static setting supplies address, subnet and gateway; for any other setting
            // those fields stay unset.
            if (saved is NetworkSettingStatic settingStatic)
            {
                // A static setting is always shown as Manual, whatever its stored mode says.
                model.SelectedAssignNetworkConfigBy = AssignNetworkConfig.Manual;
                model.IpAddress = settingStatic.IpAddress;
                model.Subnet = settingStatic.Subnet;
                model.Gateway = settingStatic.Gateway;
            }

            return model;
        }

        private static void FillSelectableItemLists(NetworkViewModel model)
        {
            // A new list is built on each call, so both loaded and posted models get the options.
            model.SelectableAssignNetworkConfigBy = new AssignNetworkConfigProvider().All();
        }
    }
}
