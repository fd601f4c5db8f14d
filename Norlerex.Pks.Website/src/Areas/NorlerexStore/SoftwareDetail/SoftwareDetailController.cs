/*
 * Drives the detail page of one activatable module and its file-based activation exchange. Index,
 * and Upload's error path, build the page through GetViewModel, which loads the module and adds
 * its screenshots and the caller's return route. Upload reads a release key file, sends it
 * Base64-encoded to the activation service and reloads the module. The remaining actions return
 * key files from the services as downloads, decoding their Base64 content to raw bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Pks.Services.Hardware.Internal.Activation;
using Norlerex.Pks.Services.Hardware.Internal.DeActivation;
using Norlerex.Pks.Services.Hardware.Internal.DeActivation.Model;
using Norlerex.Pks.Website.Areas.NorlerexStore.Infrastructure;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.NorlerexStore.SoftwareDetail
{
    public sealed class SoftwareDetailController : NorlerexStoreBaseController
    {
        private readonly IActivatableModulesService ActivatableModules;
        private readonly IDeactivationService DeactivationService;
        private readonly IActivationService ActivationService;
        private readonly ITranslationService TranslationService;

        public SoftwareDetailController(IActivatableModulesService activatableModules,
            IDeactivationService deactivationService,
            IActivationService activationService,
            ITranslationService translationService)
        {
            ActivatableModules = activatableModules;
            DeactivationService = deactivationService;
            ActivationService = activationService;
            TranslationService = translationService;
        }

        public async Task<IActionResult> Index(string moduleId, string controllerOrigin, string controllerOriginAction)
        {
            try
            {
                var viewModel = await GetViewModel(moduleId, controllerOrigin, controllerOriginAction);

                return View("Index", viewModel);
            }
            catch (Exception e)
            {
                return View("Index", new SoftwareViewModel()).WithFailure(TranslationService, e);
            }
        }

        /// <summary>
        /// Screenshots are copied only when the module's list is not null. The two origin values
        /// are passed through so the page can lead back to the list it was opened from.
        /// </summary>
        private static SoftwareViewModel ConvertTo(ActivatableModule module, string controllerOrigin, string controllerOriginAction)
        {
            var viewModel = SoftwareViewModel.ToViewModel(module);
            if (module.ScreenshotFiles != null)
            {
                foreach (var screenshotFile in module.ScreenshotFiles)
                {
                    viewModel.ScreenshotList.Add(screenshotFile);
                }
            }
            viewModel.ControllerOrigin = controllerOrigin;
            viewModel.ControllerOriginAction = controllerOriginAction;

            return viewModel;
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Upload(IFormFile file, string moduleId, string controllerOrigin, string controllerOriginAction)
        {
            try
            {
                // The whole upload is buffered in memory before encoding. A missing file throws
                // here and is handled by the catch below.
                using var memoryStream = new MemoryStream();
                file.CopyTo(memoryStream);
                // Only the name part of the client-supplied file name is kept, dropping any
                // directory path it contains.
                var releaseKeyFile = new ReleaseKeyFile
                {
                    FileContent = Convert.ToBase64String(memoryStream.ToArray()),
                    FileName = new FileInfo(file.FileName).Name
                };
                await ActivationService.PostAsync(releaseKeyFile, moduleId);
                // The module is fetched again after activation so the page shows its updated
                // state.
                var activatedModule = await ActivatableModules.GetActivatableModule(moduleId);
                return View("Index", ConvertTo(activatedModule, controllerOrigin, controllerOriginAction)).WithSuccess(TranslationService.Translate("ReleaseKeyFileSuccessfullyUploaded"));
            }
            catch (Exception e)
            {
                // The page is rebuilt from the module's current state and shown with the
                // translated failure alert.
                var viewModel = await GetViewModel(moduleId, controllerOrigin, controllerOriginAction);
                return View("Index", viewModel).WithFailure(TranslationService, e);
            }
        }

        public async Task<ActionResult> ActivateFile(string moduleId)
        {
            // The request key is returned as a download under the name the service supplies. No
            // view or alert is involved here.
            var result = await ActivationService.GetRequestKey(moduleId);
            var data = Convert.FromBase64String(result.RequestKey.FileContent);
            return File(data, "application/octet-stream", result.RequestKey.FileName);
        }

        public async Task<ActionResult> DeActivationFileForPrevious(string moduleId)
        {
            // Uses the same GetRequestKey call as ActivateFile, but downloads its
            // PreviousShutDownKey part instead.
            var result = await ActivationService.GetRequestKey(moduleId);
            var data = Convert.FromBase64String(result.PreviousShutDownKey.FileContent);
            return File(data, "application/octet-stream", result.PreviousShutDownKey.FileName);
        }

        public async Task<ActionResult> Deactivate(string moduleId)
        {
            // The deactivation call itself returns the key file, and that file is sent straight
            // back as the download.
            var result = await DeactivationService.Deactivate(moduleId);
            var data = Convert.FromBase64String(result.FileContent);
            return File(data, "application/octet-stream", result.FileName);
        }

        private async System.Threading.Tasks.Task<SoftwareViewModel> GetViewModel(string moduleId, string controllerOrigin, string controllerOriginAction)
        {
            var module = await ActivatableModules.GetActivatableModule(moduleId);
            return ConvertTo(module, controllerOrigin, controllerOriginAction);
        }
    }
}
