/*
 * Deactivates a module. It returns the shutoff file that has to be handed over and generates a new
 * request key. It then stores the module as deactivated with its activation keys cleared.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Model;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Smart.WebApi.Infrastructure.Validation;

using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api;

[ApiController]
public sealed class DeActivationController : ControllerBase
{
    private readonly IActivatableModulesDb ActivatableModules;
    private readonly ShutoffKeyFileComposer ShutoffKeyFileComposer;
    private readonly ILicenceService LicenceService;

    public DeActivationController(IActivatableModulesDb activatableModules, ShutoffKeyFileComposer shutoffKeyFileComposer, ILicenceService licenceService)
    {
        LicenceService = licenceService;
        ShutoffKeyFileComposer = shutoffKeyFileComposer;
        ActivatableModules = activatableModules;
    }

    [HttpGet]
    [Route("/api/v1.0/internal/deactivation/{moduleId}")]
    public IActionResult DeactivateModule(string moduleId)
    {
        // The updateSingle module is refused in any letter case before the lookup; a null or empty
        // id skips this check and falls through to the lookup.
        if (!string.IsNullOrEmpty(moduleId) && moduleId.IsTheSameIgnoreCase("updateSingle"))
        {
            return BadRequest(InvalidRequest.IsInvalid("Update can not be deactivated."));
        }

        var module = ActivatableModules.GetAll().FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(moduleId));

        if (module is null)
        {
            return NotFound();
        }

        if (module.State is ActivationState.Deactivated)
        {
            return BadRequest(InvalidRequest.IsInvalid("Module is already deactivated."));
        }

        // Composed from the module before UpdateModuleState clears its shutoff key.
        var returnValue = ShutoffKeyFileComposer.ComposeShutOffRequest(module);
        var appLicense = module.AsLicenseObject();
        // Fills appLicense.LicenceKeys.RequestKey, which UpdateModuleState copies onto the module.
        LicenceService.GenerateRequestKey(appLicense, AppLicencePattern.Single);

        UpdateModuleState(module!, appLicense);

        return Ok(returnValue);
    }

    private void UpdateModuleState(ActivatableModule module, AppLicence appLicense)
    {
        module.RequestKey = appLicense.LicenceKeys.RequestKey;
        module.ReleaseKey = null;
        // Keeping the old shutoff key lets ActivationController.GetStatus offer the shutoff file
        // again later.
        module.PreviousShutDownKey = module.ShutDownKey;
        module.ShutDownKey = null;
        // The state and the changed keys are written to storage together by Update.
        module.State = ActivationState.Deactivated;

        ActivatableModules.Update(module);
    }
}
