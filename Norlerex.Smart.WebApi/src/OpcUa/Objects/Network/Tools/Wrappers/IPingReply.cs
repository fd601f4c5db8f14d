/*
 * Interface shaped like PingReply: the replying address, the data buffer, options, round-trip time
 * and IPStatus.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Tools.Wrappers;

public interface IPingReply
{
    IPAddress Address { get; }
    byte[] Buffer { get; }
    PingOptions Options { get; }
    long RoundtripTime { get; }
    IPStatus Status { get; }
}
