/*
 * Declares one asynchronous load that yields the available program steps as IProgramStep values;
 * it carries no API attributes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence
{
    public interface IAvailableModulesProvider
    {
        Task<IEnumerable<IProgramStep>> LoadAvailableModulesFromAssembly();
    }
}
