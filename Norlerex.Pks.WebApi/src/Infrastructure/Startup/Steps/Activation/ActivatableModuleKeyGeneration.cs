/*
 * Startup step that creates an activation status record with a generated request key for every
 * activatable module that has no record in the database yet. Execute collects the new records in a
 * list and writes them with a single AddRange call. GenerateRequestKey asks the licence service
 * for each key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.License.Core.Model;
using Norlerex.License.Core.Services.Licence;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps.Activation
{
    public sealed class ActivatableModuleKeyGeneration : IAsyncStartupStep
    {
        private readonly IActivatableModulesDb ActivatableModulesDb;
        private readonly ILicenceService LicenceService;

        public int StepNumber => 300;
        public IApplicationBuilder AppBuilder { get; set; }

        public ActivatableModuleKeyGeneration(IActivatableModulesDb activatableModules, ILicenceService licenceService)
        {
            LicenceService = licenceService;
            ActivatableModulesDb = activatableModules;
        }

        public async Task Execute()
        {
            var modulesThatAreNotInDatabase = ActivatableModulesDb.GetAllWhereAreNotInDatabase();
            // With no new modules there is nothing to add, so the step ends without touching the
            // database.
            if (!modulesThatAreNotInDatabase.Any()) return;

            var activationStatiToAdd = new List<ActivationStatusDb>();
            var isActivated = false;
            // New modules start activated only when running on Windows. On other platforms they
            // start deactivated.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) isActivated = true;

            foreach (var currentModule in modulesThatAreNotInDatabase)
            {
                var moduleStatus = new ActivationStatusDb()
                {
                    IsActivated = isActivated,
                    ModuleId = currentModule.ModuleId,
                    RequestKey = GenerateRequestKey(currentModule),
                };

                // The simulation module is never pre-activated. On Windows, with modules A and
                // PKSSimulation, A gets IsActivated true and PKSSimulation gets false.
                if (moduleStatus.ModuleId.IsTheSameIgnoreCase("PKSSimulation")) moduleStatus.IsActivated = false;
                activationStatiToAdd.Add(moduleStatus);
            }
            ActivatableModulesDb.AddRange(activationStatiToAdd);
        }

        private string GenerateRequestKey(ActivatableModule module)
        {
            var licence = new AppLicence(new AppFeature(module.EzmLicenseId, module.ModuleName, module.OrderNumber));
            // The return value of this call is not used. The key is read from the licence object
            // after the call.
            LicenceService.GenerateRequestKey(licence, AppLicencePattern.LicenceKey);
            return licence.LicenceKeys.RequestKey;
        }
    }
}
