/*
 * At startup, adds a database row for each activatable module that has none yet, marking it not
 * activated and storing a newly generated licence request key. Each key comes from the licence
 * service, which generates a feature-only request key for a licence built from the module's
 * licence id, name and order number.
 */
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Model;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Steps.Activation;

public sealed class ActivatableModuleKeyGeneration : IAsyncStartupStep {
    private readonly IActivatableModulesDb ActivatableModulesDb;
    private readonly ILicenceService LicenceService;
    public int StepNumber { get => 300; }
    public IApplicationBuilder AppBuilder { get; set; }

    public ActivatableModuleKeyGeneration(IActivatableModulesDb activatableModules, ILicenceService licenceService) {
        LicenceService = licenceService;
        ActivatableModulesDb = activatableModules;
    }

    public async Task Execute() {
        var modulesThatAreNotInDatabase = ActivatableModulesDb.GetAllWhereAreNotInDatabase();

        // Returning early when nothing is missing avoids calling AddRange with an empty list.
        if (!modulesThatAreNotInDatabase.Any()) return;

        var activationStatiToAdd = new List<ActivationStatusDb>();

        foreach (var module in modulesThatAreNotInDatabase) {
            activationStatiToAdd.Add(new ActivationStatusDb {
                IsActivated = false,
                ModuleId = module.ModuleId,
                RequestKey = GenerateRequestKey(module)
            });
        }

        // All new rows are written in one call after every key is generated, so an exception while
        // generating any key adds none of them.
        ActivatableModulesDb.AddRange(activationStatiToAdd);
    }

    private string GenerateRequestKey(ActivatableModule module) {
        var appLicence = new AppLicence(new AppFeature(module.EzmLicenseId, module.ModuleName, module.OrderNumber));
        // The return value is not used; the key is read back from appLicence.LicenceKeys, where
        // this call leaves it.
        LicenceService.GenerateRequestKey(appLicence, AppLicencePattern.FeatureOnly);

        return appLicence.LicenceKeys.RequestKey;
    }
}
