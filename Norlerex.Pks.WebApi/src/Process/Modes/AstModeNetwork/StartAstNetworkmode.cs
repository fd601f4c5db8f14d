/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;

namespace Norlerex.Pks.WebApi.Process.Modes.AstModeNetwork
{
    public class StartAstNetworkmode
    {
        public StartAstNetworkmode()
        {
        }
    }
}
