/*
 * Carries one XSignals value, set in the constructor, as the payload of an event.
 */
using Norlerex.Esfm.Communication.Commands.Model;

namespace Norlerex.Esfm.Communication.Controller;

public class XSignalsEventArgs : EventArgs
{
    public XSignals XSignals { get; }

    public XSignalsEventArgs(XSignals xSignals)
    {
        XSignals = xSignals;
    }
}
