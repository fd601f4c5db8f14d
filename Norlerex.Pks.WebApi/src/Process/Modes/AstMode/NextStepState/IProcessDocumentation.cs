/*
 * Adds each result's pass flag and saves the documentation, both asynchronously.
 */
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.NextStepState
{
    public interface IProcessDocumentation
    {
        Task AddNewResult(bool wasIo);

        Task Save();
    }
}
