using OpenProtocolInterpreter.Tightening;

namespace Norlerex.OpenProtocol.Client.Events;

/// <summary>
/// A tightening result (MID 0061) arrived from the controller.
/// </summary>
public class TighteningDataReceivedEvent : EventArgs
{
    public TighteningDataReceivedEvent(Mid0061 tighteningData) => TighteningData = tighteningData;

    public Mid0061 TighteningData { get; }
}

/// <summary>
/// The controller stopped answering the keep-alive (MID 9999).
/// </summary>
public class KeepAliveNotReceivedEvent : EventArgs
{
}
