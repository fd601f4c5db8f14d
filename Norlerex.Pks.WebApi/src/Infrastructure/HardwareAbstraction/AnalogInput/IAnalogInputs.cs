/*
 * Asynchronously reads one analog channel as an integer, with a flag for unit tests.
 */
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AnalogInput
{
    public interface IAnalogInputs
    {
        Task<int> ReadAnalogInput(AnalogInputChannels input, bool isUnitTest = false);
    }
}
