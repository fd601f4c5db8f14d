/*
 * Contract for fetching the content at an address as a list of strings, with cancellation through
 * the token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.FinalResults.FinalResultDownloader
{
    public interface IFinalResultDownloader
    {
        Task<List<string>> GetFileAsStrings( string address, CancellationToken token);
    }
}
