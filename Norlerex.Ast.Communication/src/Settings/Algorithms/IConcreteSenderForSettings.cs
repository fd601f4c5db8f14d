/*
 * Per-hardware setter of the program number at an address. Because optionalValues defaults to
 * null, callers may leave out the extra key-value settings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.Settings.Algorithms
{
    public interface IConcreteSenderForSettings
    {
        Task<bool> SetProgrammNumberAsync(string address, int programNumber, CancellationToken cancelToken, IDictionary<string, string> optionalValues = null);
    }
}
