/*
 * Contract for publishing a process state change with a language key, a readiness flag and an
 * optional step.
 */
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;

namespace Norlerex.Pks.WebApi.EventHub.ProcessEvents
{
    public interface ISystemStateEventHub
    {
        void NewStatusMessage(ProcessState processState, string newStatusLanguageIdentifier, bool ready = false, int? currentStepInPosition = null);
    }
}
