/*
 * Forwards Send to System.Net.NetworkInformation.Ping with host and timeout and wraps the reply in
 * PingReply, so ToolsCategory works through IPing and IPingReply.
 */
using System.Net.NetworkInformation;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Tools.Wrappers;

public class Ping : IPing
{
    private readonly System.Net.NetworkInformation.Ping InternalPing;

    public Ping(System.Net.NetworkInformation.Ping ping)
    {
        InternalPing = ping;
    }

    public Ping()
    {
    }

    public IPingReply Send(string hostAddress, int timeoutInMilliseconds)
    {
        System.Net.NetworkInformation.PingReply pingReply = InternalPing.Send(hostAddress, timeoutInMilliseconds);
        return new PingReply(pingReply);
    }
}
