/*
 * Contract for converting all files, given a CancellationTokenSource for cancellation.
 */
using System.Threading;

namespace Norlerex.DataExchange.View.Logic
{
    public interface IConvertAllFiles
    {
        void Convert(CancellationTokenSource cancellationTokenSource);
    }
}
