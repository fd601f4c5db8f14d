/*
 * Loads the module catalogue once, at construction, from the ActivatableModules JSON resource into
 * a dictionary keyed by ModuleId without regard to case, calling SaveLanguageKeys on each entry.
 * GetModule looks one module up, and GetAll hands out all of them after running
 * RestoreLanguageKeys on every cached entry.
 */
using System.Text.Json;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.Services.Infrastructure.JsonConverters;
using Norlerex.Smart.WebApi.Resources;

namespace Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage
{
    public sealed class ActivatableModulesJsonFile
    {
        private readonly Dictionary<string, ActivatableModule> ActivatableModules;

        public ActivatableModulesJsonFile()
        {
            var records = JsonSerializer.Deserialize<List<ActivatableModule>>(WebApiResources.ActivatableModules, JsonConverterProvider.JsonSerializerOptions);
            // Two records whose ModuleIds differ only by case make ToDictionary throw, so the
            // constructor fails.
            ActivatableModules = records.ToDictionary(c => c.ModuleId, StringComparer.OrdinalIgnoreCase);

            foreach (var module in ActivatableModules)
            {
                module.Value.SaveLanguageKeys();
            }
        }

        public ActivatableModule GetModule(string moduleid)
        {
            // An unknown ID gives null rather than an exception.
            if (ActivatableModules.ContainsKey(moduleid) == false) return null;
            return ActivatableModules[moduleid];
        }

        public List<ActivatableModule> GetAll()
        {
            var result = ActivatableModules.Values.ToList();
            foreach (var module in ActivatableModules)
            {
                module.Value.RestoreLanguageKeys();
            }
            return result;
        }
    }
}
