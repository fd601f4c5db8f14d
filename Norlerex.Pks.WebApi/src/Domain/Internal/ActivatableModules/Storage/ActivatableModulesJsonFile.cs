/*
 * Loads the module catalogue once, at construction, from an embedded JSON resource, and serves it
 * by ID or as a list. Lookups ignore case. On Windows, each GetAll call appends a freshly built
 * simulation module that is not part of the catalogue, so GetModule never returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Pks.Services.Infrastructure.JsonConverters;

namespace Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage
{
    public sealed class ActivatableModulesJsonFile
    {
        public ActivatableModulesJsonFile()
        {
            var modules = System.Text.Json.JsonSerializer.Deserialize<List<ActivatableModule>>(WebApiResources.ActivatableModules, JsonConverterProvider.JsonSerializerOptions);
            // ToDictionary throws ArgumentException when two modules share an ID, including IDs
            // that differ only in case.
            ActivatableModules = modules.ToDictionary(c => c.ModuleId, StringComparer.OrdinalIgnoreCase);

            // Language keys are saved once here, and GetAll restores them on every call.
            foreach (var module in ActivatableModules)
            {
                module.Value.SaveLanguageKeys();
            }
        }

        public ActivatableModule GetModule(string moduleid)
        {
            // Returns null for an unknown ID. A null ID makes ContainsKey throw
            // ArgumentNullException.
            return !ActivatableModules.ContainsKey(moduleid) ? null : ActivatableModules[moduleid];
        }

        public List<ActivatableModule> GetAll()
        {
            var enumerable = ActivatableModules.ValuesToList().ToList();

            foreach (var kvp in ActivatableModules)
            {
                kvp.Value.RestoreLanguageKeys();
            }

            // The simulation module is rebuilt on each call, so any change a caller makes to it is
            // lost by the next call.
            if (OperatingSystem.IsWindows())
            {
                var dummyModule = new ActivatableModule();
                dummyModule.Category = ActivatableModuleCategory.OptionalSoftware;
                dummyModule.Description = "Licences the PKS Simulation";
                dummyModule.EzmLicenseId = 507;
                dummyModule.OrderNumber = "167387";
                dummyModule.ModuleId = "PKSSimulation";
                dummyModule.ModuleName = "PKS Simulation";
                dummyModule.TargetResource = new Uri("https://www.vendor.example");
                dummyModule.IconFile = new Uri("../../images/store/Activations-Tile-Sicherheit.png", UriKind.Relative);
                enumerable.Add(dummyModule);
            }

            return enumerable;
        }

        private readonly Dictionary<string, ActivatableModule> ActivatableModules;
    }
}
