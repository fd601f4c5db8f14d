/*
 * Event arguments with no data, raised when an expected keep-alive is missed.
 */
using System;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.General.OpenProtocol.EventData;

public class KeepAliveNotReceivedEventArgs : EventArgs
{
}
