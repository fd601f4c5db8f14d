/*
 * Carries one StateData value, set in the constructor, as the payload of an event.
 */
using Norlerex.Esfm.Communication.Commands.Model;

namespace Norlerex.Esfm.Communication.Controller;

public class StateDataEventArgs : EventArgs
{
    public StateData StateData { get; }

    public StateDataEventArgs(StateData stateData)
    {
        StateData = stateData;
    }
}
