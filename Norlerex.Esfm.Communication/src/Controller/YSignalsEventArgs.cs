/*
 * Carries one YSignals value, set in the constructor, as the payload of an event.
 */
using Norlerex.Esfm.Communication.Commands.Model;

namespace Norlerex.Esfm.Communication.Controller;

public class YSignalsEventArgs : EventArgs
{
    public YSignals YSignals { get; }

    public YSignalsEventArgs(YSignals ySignals)
    {
        YSignals = ySignals;
    }
}
