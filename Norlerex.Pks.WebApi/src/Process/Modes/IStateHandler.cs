/*
 * State handler contract with asynchronous enter and leave hooks.
 */
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Process.Modes
{
    public interface IStateHandler
    {
        Task StateEnter();

        Task LeaveState();
    }
}
