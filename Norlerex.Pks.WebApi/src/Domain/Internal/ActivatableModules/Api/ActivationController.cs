/*
 * Serves the internal activation endpoints for one module. GET composes the activation request and
 * adds a shut-off request when a previous shut-down key exists. POST reads a release key file into
 * an app licence, validates it, generates a shut-off key and stores the module as activated. Both
 * actions look the module up by ID ignoring case and answer 404 when none matches.
 */
using System.Linq;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.License.Core.Model;
using Norlerex.License.Core.Services.Licence;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Pks.Services.Hardware.Internal.DeActivation.Model;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Pks.WebApi.Infrastructure.Validation;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Api
{
    [ApiController]
    public sealed class ActivationController : ControllerBase
    {
        public ActivationController(IActivatableModulesDb activatableModules, ActivationKeyFileComposer activationKeyFileComposer, ILicenceService licenceService, ActivationRequestAppLicenseReader activationRequestAppLicenseReader, ShutoffKeyFileComposer shutoffKeyFileComposer, ITranslationService translationService)
        {
            ShutoffKeyFileComposer = shutoffKeyFileComposer;
            TranslationService = translationService;
            LicenceService = licenceService;
            ActivatableModules = activatableModules;
            ActivationKeyFileComposer = activationKeyFileComposer;
            ActivationRequestAppLicenseReader = activationRequestAppLicenseReader;
        }

        [Route("/api/v1.0/internal/activation/{moduleId}")]
        [HttpGet]
        public IActionResult GetStatus(string moduleId)
        {
            var module = ActivatableModules.GetAll().FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(moduleId));
            if (module == null)
            {
                return NotFound();
            }
            
            var request = ActivationKeyFileComposer.ComposeActivationRequest(module);
            // ComposeShutOffRequest receives the whole module rather than a key, so the previous
            // shut-down key is copied into ShutDownKey first. The changed module is not passed to
            // Update here.
            if (!string.IsNullOrEmpty(module.PreviousShutDownKey))
            {
                module.ShutDownKey = module.PreviousShutDownKey;
                request.PreviousShutDownKey = ShutoffKeyFileComposer.ComposeShutOffRequest(module);
            }
            
            return Ok(request);
        }

        [Route("/api/v1.0/internal/activation/{moduleId}")]
        [HttpPost]
        public IActionResult Post(string moduleId, ReleaseKeyFile releaseKeyFile)
        {
            var module = ActivatableModules.GetAll().FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(moduleId));
            if (module == null)
            {
                return NotFound();
            }

            // Re-activation is refused with 400 before anything is read or changed, so an
            // activated module keeps its stored shut-off key.
            if (module.State == ActivationState.Activated)
            {
                return BadRequest(InvalidRequest.IsInvalid("Module is already activated."));
            }

            // The release key is read in the context of this module. A null result is not handled
            // here; the validation step below reports it as an unreadable release key.
            var appLicense = ActivationRequestAppLicenseReader.ReadAppLicenseWithReleaseKey(module, releaseKeyFile.FileContent);
            var validationFailure = ValidateRequestAgainstLibLicenseAndReturnFailureString(appLicense);
            if (validationFailure != null)
            {
                return BadRequest(InvalidRequest.IsInvalid(validationFailure));
            }

            // This runs only after validation has passed. The key read on the next line comes from
            // the licence after GenerateShutoffKey has run with the PksOem pattern.
            LicenceService.GenerateShutoffKey(appLicense, AppLicencePattern.PksOem);
            module.ShutDownKey = appLicense.LicenceKeys.ShutoffKey;
            UpdateModuleState(module);
            return new NoContentResult();
        }

        /// <summary>
        /// Returns null when the licence is usable and otherwise the text for a 400 reply. If the
        /// translation were "Invalid unlock file" and the validator reported "expired", the result
        /// would be "Invalid unlock file (expired)."; with an empty validator message it would be
        /// "Invalid unlock file.".
        /// </summary>
        private string ValidateRequestAgainstLibLicenseAndReturnFailureString(AppLicence appLicense)
        {
            if (appLicense == null)
            {
                return "Can not read release key from request body.";
            }

            var validationMessage = string.Empty;
            var isValid = LicenceService.Validator.IsValid(appLicense, out validationMessage);
            if (!isValid)
            {
                var translatedMessage = TranslationService.Translate("InvalidUnlockFile");
                return string.IsNullOrEmpty(validationMessage) ? $"{translatedMessage}." : $"{translatedMessage} ({validationMessage}).";
            }

            return null;
        }

        /// <summary>
        /// State is set before Update so that the stored record carries the activated state.
        /// </summary>
        private void UpdateModuleState(ActivatableModule module)
        {
            module.State = ActivationState.Activated;
            ActivatableModules.Update(module);
        }

        /// <summary>
        /// These dependencies come from the constructor and are never reassigned.
        /// </summary>
        private readonly IActivatableModulesDb ActivatableModules;
        private readonly ActivationKeyFileComposer ActivationKeyFileComposer;
        private readonly ILicenceService LicenceService;
        private readonly ActivationRequestAppLicenseReader ActivationRequestAppLicenseReader;
        private readonly ShutoffKeyFileComposer ShutoffKeyFileComposer;
        private readonly ITranslationService TranslationService;
    }
}
