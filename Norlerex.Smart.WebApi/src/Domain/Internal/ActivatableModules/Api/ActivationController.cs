/*
 * Handles activation of a licensed module. GetStatus produces a downloadable request file for the
 * module and, after an earlier deactivation, also its previous shutoff file. Post accepts the
 * release key file and validates it through the licence service. It then derives a shutoff key and
 * stores the module as activated. Both actions find the module by a case-insensitive id match
 * among all stored modules.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Model;
using Norlerex.Smart.Services.Hardware.Internal.Activation.Model;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.Services.Hardware.Internal.DeActivation.Model;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Smart.WebApi.Domain.Internal.Demo.Storage;
using Norlerex.Smart.WebApi.Infrastructure.Validation;

using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api;

[ApiController]
public sealed class ActivationController : ControllerBase
{
    private readonly IActivatableModulesDb ActivatableModules;
    private readonly ActivationKeyFileComposer ActivationKeyFileComposer;
    private readonly ILicenceService LicenceService;
    private readonly ActivationRequestAppLicenseReader ActivationRequestAppLicenseReader;
    private readonly ShutoffKeyFileComposer ShutoffKeyFileComposer;
    private readonly ITranslationService TranslationService;
    private readonly IDemoLicenceStorage DemoLicence;

    public ActivationController(IActivatableModulesDb activatableModules, ActivationKeyFileComposer activationKeyFileComposer,
        ILicenceService licenceService, ActivationRequestAppLicenseReader activationRequestAppLicenseReader, ShutoffKeyFileComposer shutoffKeyFileComposer,
        ITranslationService translationService, IDemoLicenceStorage demoLicence)
    {
        ShutoffKeyFileComposer = shutoffKeyFileComposer;
        TranslationService = translationService;
        DemoLicence = demoLicence;
        LicenceService = licenceService;
        ActivatableModules = activatableModules;
        ActivationKeyFileComposer = activationKeyFileComposer;
        ActivationRequestAppLicenseReader = activationRequestAppLicenseReader;
    }

    [HttpGet]
    [Route("/api/v1.0/internal/activation/{moduleId}")]
    public IActionResult GetStatus(string moduleId)
    {
        var module = ActivatableModules.GetAll().FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(moduleId));

        if (module is null)
        {
            return NotFound();
        }

        var returnValue = ActivationKeyFileComposer.ComposeActivationRequest(module);

        // PreviousShutDownKey is set on deactivation. Copying it into ShutDownKey before composing
        // builds the shutoff file from the module holding that earlier key. GetStatus never calls
        // Update, so this change is not stored here.
        if (!string.IsNullOrEmpty(module.PreviousShutDownKey))
        {
            module.ShutDownKey = module.PreviousShutDownKey;
            returnValue.PreviousShutDownKey = ShutoffKeyFileComposer.ComposeShutOffRequest(module);
        }

        return Ok(returnValue);
    }

    [HttpPost]
    [Route("/api/v1.0/internal/activation/{moduleId}")]
    public IActionResult Post(string moduleId, ReleaseKeyFile releaseKeyFile)
    {
        var module = ActivatableModules.GetAll().FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(moduleId));

        if (module is null)
        {
            return NotFound();
        }

        // Only an already activated module is refused; any other state goes on.
        if (module.State is ActivationState.Activated)
        {
            return BadRequest(InvalidRequest.IsInvalid("Module is already activated."));
        }

        // The reader also sets module.ReleaseKey; the Update call at the end stores it together
        // with the new state.
        var appLicense = ActivationRequestAppLicenseReader.ReadAppLicenseWithReleaseKey(module, releaseKeyFile.FileContent);
        var failedValidationResult = ValidateRequestAgainstLibLicenseAndReturnFailureString(appLicense);

        if (failedValidationResult is not null)
        {
            return BadRequest(InvalidRequest.IsInvalid(failedValidationResult));
        }

        // The null-forgiving operator holds because a null licence already returned a failure
        // above. GenerateShutoffKey fills LicenceKeys.ShutoffKey, which is read on the next line.
        LicenceService.GenerateShutoffKey(appLicense!, AppLicencePattern.Single);
        module.ShutDownKey = appLicense!.LicenceKeys.ShutoffKey;

        // Activating this module id also resets the stored demo licence.
        if (module.ModuleId.IsTheSameIgnoreCase("smartrenewdemo"))
        {
            DemoLicence.Reset();
        }

        UpdateModuleState(module);

        // Success returns 204 with no body.
        return new NoContentResult();
    }

    /// <summary>
    /// Returns null when the licence is readable and valid, otherwise the message for the 400
    /// response.
    /// </summary>
    private string? ValidateRequestAgainstLibLicenseAndReturnFailureString(AppLicence? appLicense)
    {
        if (appLicense is null)
        {
            return "Can not read release key from request body.";
        }

        if (!LicenceService.Validator.IsValid(appLicense, out var error))
        {
            var returnValue = TranslationService.Translate("InvalidUnlockFile");

            // With an error text such as "expired" the result is the translated text plus "
            // (expired).", and without one just the text and a trailing period.
            return string.IsNullOrEmpty(error) ? returnValue + "." : returnValue + " (" + error + ").";
        }

        return null;
    }

    /// <summary>
    /// Sets the state and persists the whole module, including the release and shutoff keys set
    /// earlier in Post.
    /// </summary>
    private void UpdateModuleState(ActivatableModule module)
    {
        module.State = ActivationState.Activated;
        ActivatableModules.Update(module);
    }
}
