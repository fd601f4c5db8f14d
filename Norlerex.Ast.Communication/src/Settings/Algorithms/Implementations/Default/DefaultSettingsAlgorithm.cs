/*
 * Fallback sender for hardware that has no settings algorithm: it ignores every argument and
 * completes at once with false, without contacting the device.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.Settings.Algorithms.Implementations.Default
{
    public class DefaultSettingsAlgorithm : IConcreteSenderForSettings
    {
        public Task<bool> SetProgrammNumberAsync(string address, int programNumber, CancellationToken cancelToken, IDictionary<string,string> optionalValues=null)
        {
            return Task.FromResult(false);
        }
    }
}
