/*
 * Exposes System.Net.NetworkInformation.PingReply through IPingReply; each property reads the
 * wrapped reply.
 */
using System.Net.NetworkInformation;
using System.Net;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Tools.Wrappers;

public class PingReply : IPingReply
{
    private readonly System.Net.NetworkInformation.PingReply InternalPingReply;

    public PingReply(System.Net.NetworkInformation.PingReply pingReply)
    {
        InternalPingReply = pingReply;
    }

    public PingReply()
    {

    }

    public IPAddress? Address => InternalPingReply.Address;

    public byte[] Buffer => InternalPingReply.Buffer;

    public PingOptions? Options => InternalPingReply.Options;

    /// <summary>
    /// ToolsCategory uses this for its time statistics and uses Status to decide whether a reply
    /// counts as successful.
    /// </summary>
    public long RoundtripTime => InternalPingReply.RoundtripTime;

    public IPStatus Status => InternalPingReply.Status;
}
