/*
 * Declares lookups for activatable modules: the full list, one module by its string id, and a
 * boolean activation check for an id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;

namespace Norlerex.Pks.Services.Hardware.Internal.ActivatableModules
{
    public interface IActivatableModulesService
    {
        Task<List<ActivatableModule>> GetActivatableModules();
        Task<ActivatableModule> GetActivatableModule(string moduleId);
        Task<bool> IsActivated(string moduleId);
    }
}
