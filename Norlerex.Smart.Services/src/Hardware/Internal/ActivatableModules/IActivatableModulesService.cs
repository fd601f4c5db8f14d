/*
 * Contract to list activatable modules, fetch one by its string id, and ask whether that id is
 * activated as a yes-or-no result.
 */
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Smart.Services.Hardware.Internal.ActivatableModules;

public interface IActivatableModulesService
{
    Task<List<ActivatableModule>> GetActivatableModules();
    Task<ActivatableModule> GetActivatableModule(string moduleId);
    Task<bool> IsActivated(string moduleId);
}
