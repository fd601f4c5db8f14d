/*
 * Shows one activatable module's details and handles its key files. Index, and Upload's failure
 * path, rebuild the model through GetViewModel. GetViewModel fetches the module and converts it
 * together with its screenshots and the origin controller and action. Upload base64-encodes the
 * posted file, posts it to the activation service, re-reads the module and adds a success alert.
 * ActivateFile, DeActivationFileForPrevious and Deactivate each fetch a base64 key file from a
 * service and return its decoded bytes as an octet-stream download named by the service.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Internal.Activation;
using Norlerex.Smart.Services.Hardware.Internal.Activation.Model;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.Services.Hardware.Internal.DeActivation;
using Norlerex.Smart.Services.Hardware.Internal.DeActivation.Model;
using Norlerex.Smart.Website.Areas.NorlerexStore.Infrastructure;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;
using System.Threading.Tasks;
using Norlerex.Mvc.Core.Extensions.Alerts;

namespace Norlerex.Smart.Website.Areas.NorlerexStore.SoftwareDetail
{
    public sealed class SoftwareDetailController : NorlerexStoreBaseController
    {
        #region Fields

        private readonly IActivatableModulesService ActivatableModules;
        private readonly IDeactivationService DeactivationService;
        private readonly IActivationService ActivationService;
        private readonly ITranslationService TranslationService;

        #endregion

        #region Constructors

        public SoftwareDetailController(IActivatableModulesService activatableModules, IDeactivationService deactivationService, IActivationService activationService, ITranslationService translationService)
        {
            this.ActivatableModules = activatableModules;
            this.DeactivationService = deactivationService;
            this.ActivationService = activationService;
            this.TranslationService = translationService;
        }

        #endregion

        #region Methods

        public async Task<IActionResult> Index(string moduleId, string controllerOrigin, string controllerOriginAction)
        {
            try
            {
                SoftwareViewModel viewModel = await this.GetViewModel(moduleId, controllerOrigin, controllerOriginAction);
                return View("Index", viewModel);
            }
            catch (Exception e)
            {
                // When the module cannot be loaded, the view gets an empty SoftwareViewModel plus
                // a translated failure alert.
                return View("Index", new SoftwareViewModel()).WithFailure(this.TranslationService, e);
            }
        }

        private static SoftwareViewModel ConvertTo(ActivatableModule module, string controllerOrigin, string controllerOriginAction)
        {
            SoftwareViewModel viewModel = SoftwareViewModel.ToViewModel(module);
            // When ScreenshotFiles is null, the screenshot loop is skipped entirely. Otherwise
            // each file name is added in order.
            if (module.ScreenshotFiles != null)
            {
                foreach (string screenShot in module.ScreenshotFiles)
                {
                    viewModel.ScreenshotList.Add(screenShot);
                }
            }

            // Upload receives the same two values as parameters and passes them back here, so the
            // model keeps them after an upload.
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
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // The whole upload is buffered in memory before encoding. If no file was
                    // posted, file is null and the resulting exception goes to the catch block.
                    file.CopyTo(memoryStream);
                    // FileInfo.Name reduces the client-supplied file name to its last path
                    // segment.
                    ReleaseKeyFile releaseKeyFile = new ReleaseKeyFile() { FileContent = Convert.ToBase64String(memoryStream.ToArray()), FileName = new FileInfo(file.FileName).Name };
                    await this.ActivationService.PostAsync(releaseKeyFile, moduleId);
                    // The module is fetched again after the key file is posted, so the page shows
                    // its state as the service reports it after activation.
                    ActivatableModule activatedModule = await this.ActivatableModules.GetActivatableModule(moduleId);
                    return View("Index", ConvertTo(activatedModule, controllerOrigin, controllerOriginAction)).WithSuccess(this.TranslationService.Translate("ReleaseKeyFileSuccessfullyUploaded"));
                }
            }
            catch (Exception e)
            {
                // The failure path reloads the module from scratch. If this call also throws, the
                // exception is not caught by this action.
                SoftwareViewModel viewModel = await this.GetViewModel(moduleId, controllerOrigin, controllerOriginAction);
                return View("Index", viewModel).WithFailure(this.TranslationService, e);
            }
        }

        public async Task<ActionResult> ActivateFile(string moduleId)
        {
            // The download actions have no try/catch. A service failure, or a FileContent that is
            // not valid base64 (FormatException), propagates out of the action.
            ActivationRequest result = await this.ActivationService.GetRequestKey(moduleId);

            byte[] data = Convert.FromBase64String(result.RequestKey.FileContent);
            return this.File(data, "application/octet-stream", result.RequestKey.FileName);
        }

        public async Task<ActionResult> DeActivationFileForPrevious(string moduleId)
        {
            ActivationRequest result = await this.ActivationService.GetRequestKey(moduleId);

            // This makes the same request as ActivateFile but returns the PreviousShutDownKey file
            // instead of RequestKey.
            byte[] data = Convert.FromBase64String(result.PreviousShutDownKey.FileContent);
            return this.File(data, "application/octet-stream", result.PreviousShutDownKey.FileName);
        }

        public async Task<ActionResult> Deactivate(string moduleId)
        {
            // The deactivation service supplies both the file name and the base64 content of the
            // returned key file.
            ReleaseKeyFile result = await this.DeactivationService.Deactivate(moduleId);
            byte[] data = Convert.FromBase64String(result.FileContent);
            return File(data, "application/octet-stream", result.FileName);
        }

        private async Task<SoftwareViewModel> GetViewModel(string moduleId, string controllerOrigin, string controllerOriginAction)
        {
            ActivatableModule module = await this.ActivatableModules.GetActivatableModule(moduleId);
            return ConvertTo(module, controllerOrigin, controllerOriginAction);
        }

        #endregion
    }
}
