/*
 * Implements IStateHandler for the network AST mode. Entering and leaving do nothing and finish at
 * once, and the injected ISystemStateEventHub is kept in a field.
 */
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;

namespace Norlerex.Pks.WebApi.Process.Modes.AstModeNetwork
{
    public class EnterState : IStateHandler
    {
        readonly ISystemStateEventHub SystemStateEventHub;

        public EnterState(ISystemStateEventHub systemStateEventHub)
        {
            SystemStateEventHub = systemStateEventHub;
        }
        public Task StateEnter()
        {
            return Task.CompletedTask;
        }

        public Task LeaveState()
        {
            return Task.CompletedTask;
        }
    }
}
