/*
 * Drives the start-up check of a device: it shows the page, switches LEDs on request and saves
 * axis limits to the type plate. Index prepares a StartUpViewModel with a fresh websocket auth
 * token, the static IP address if one is set and the axes the type plate enables, then turns the
 * ready, IO and NIO LEDs off. LedSetter maps each LedMode to calls on ILedsOnDeviceService, and
 * Save writes the posted axis limits into the type plate. Both JSON endpoints answer with a
 * success flag and report failures through a translated message, not an error status.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.LedsOnDevice;
using Norlerex.Pks.Services.Hardware.Internal.TypePlates;
using Norlerex.Pks.Services.Hardware.Internal.WebsocketAuth;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Service.StartUp
{
    public sealed class StartUpController : ServiceBaseController
    {
        private readonly ILedsOnDeviceService LedsOnDeviceService;
        private readonly IWebsocketAuthService WebsocketAuthService;
        private readonly INetworkSettingsService NetworkSettingsService;
        private readonly ITypePlateService TypePlateService;
        private readonly ITranslationService TranslationService;

        public StartUpController(
            ILedsOnDeviceService ledsOnDeviceService,
            IWebsocketAuthService websocketAuthService,
            INetworkSettingsService networkSettingsService,
            ITypePlateService typePlateService,
            ITranslationService translationService) {
            LedsOnDeviceService = ledsOnDeviceService;
            WebsocketAuthService = websocketAuthService;
            NetworkSettingsService = networkSettingsService;
            TypePlateService = typePlateService;
            TranslationService = translationService;
        }

        public async Task<IActionResult> Index() {
            try {
                var viewModel = new StartUpViewModel();
                // The view model is filled before the LEDs are touched, so if loading fails the
                // LEDs keep their current state.
                await FillViewModel(viewModel);
                // Both LED groups are switched off, so every LED starts out off.
                await LedsOnDeviceService.RemoveIoAndNio();
                await LedsOnDeviceService.RemoveReady();
                return View("Index", viewModel);
            }
            catch (Exception e) {
                // The failure view receives no model.
                return View("Index").WithFailure(TranslationService, e);
            }
        }

        /// <summary>
        /// Any failure, including an unsupported mode, is reported with the same
        /// LedCouldNotBeReached message.
        /// </summary>
        public async Task<IActionResult> LedSetter([FromBody]LedMode mode) {
            try {
                await SetOrRemoveLedsBasedOnMode(mode);
                return Json(new {
                        success = true
                    }
                );
            }
            catch (Exception) {
                return Json(new {
                        success = false,
                        message = TranslationService.Translate("LedCouldNotBeReached")
                    }
                );
            }
        }

        [HttpPost]
        public async Task<IActionResult> Save([FromBody]StartUpPostViewModel model) {
            try {
                var typePlateData = await this.TypePlateService.Get();

                // The type plate must already carry a serial number; without one, nothing is
                // written and the user gets the TypeplateIsEmpty message.
                if (string.IsNullOrEmpty(typePlateData.SerialNumber)) {
                    return Json(new {
                            success = false,
                            message = this.TranslationService.Translate("TypeplateIsEmpty")
                        }
                    );
                }

                // Only the six axis limits are taken from the post; every other type plate field
                // keeps the value just read, so Update writes back what Get returned.
                typePlateData.MaxXValue = model.MaxXValue;
                typePlateData.MaxYValue = model.MaxYValue;
                typePlateData.MaxZValue = model.MaxZValue;
                typePlateData.MinXValue = model.MinXValue;
                typePlateData.MinYValue = model.MinYValue;
                typePlateData.MinZValue = model.MinZValue;

                await this.TypePlateService.Update(typePlateData);

                return Json(new {
                        success = true,
                        message = TranslationService.Translate("StartUpSuccessfullyQuit")
                    }
                );
            }
            catch (Exception) {
                // Any exception from reading or updating the type plate yields the generic
                // StartUpCouldNotBeSaved message, and the exception detail is dropped.
                return Json(new {
                        success = false,
                        message = TranslationService.Translate("StartUpCouldNotBeSaved")
                    }
                );
            }
        }

        /// <summary>
        /// Each call creates a new websocket auth token for the page.
        /// </summary>
        private async Task FillViewModel(StartUpViewModel viewModel) {
            viewModel.AuthToken = await WebsocketAuthService.CreateANewToken();
            var networkSettings = await NetworkSettingsService.GetNetworkSetting();

            // Only a static network setting has an address to show; for any other setting type,
            // IpAddress stays null.
            if (networkSettings is NetworkSettingStatic settingStatic)
                viewModel.IpAddress = settingStatic.IpAddress;

            var typePlateData = await TypePlateService.Get();

            viewModel.IsXAxisAvailable = typePlateData.UseX;
            viewModel.IsYAxisAvailable = typePlateData.UseY;
            viewModel.IsZAxisAvailable = typePlateData.UseZ;
        }

        /// <summary>
        /// SetAllLeds and RemoveAllLeds are built from the single-LED calls; RemoveAllLeds needs
        /// only two calls because RemoveIoAndNio covers both IO and NIO.
        /// </summary>
        private async Task SetOrRemoveLedsBasedOnMode(LedMode mode) {
            switch (mode) {
                case LedMode.SetReady:
                    await LedsOnDeviceService.SetReady();
                    break;

                case LedMode.RemoveReady:
                    await LedsOnDeviceService.RemoveReady();
                    break;

                case LedMode.SetIo:
                    await LedsOnDeviceService.SetIo();
                    break;

                case LedMode.SetNio:
                    await LedsOnDeviceService.SetNio();
                    break;

                case LedMode.RemoveIoAndNio:
                    await LedsOnDeviceService.RemoveIoAndNio();
                    break;

                case LedMode.SetAllLeds:
                    await LedsOnDeviceService.SetReady();
                    await LedsOnDeviceService.SetIo();
                    await LedsOnDeviceService.SetNio();
                    break;

                case LedMode.RemoveAllLeds:
                    await LedsOnDeviceService.RemoveReady();
                    await LedsOnDeviceService.RemoveIoAndNio();
                    break;

                default:
                    // A mode value without a case, such as an out-of-range number from the request
                    // body, throws here, and LedSetter turns it into the failure response.
                    throw new NotSupportedException();
            }
        }
    }
}
