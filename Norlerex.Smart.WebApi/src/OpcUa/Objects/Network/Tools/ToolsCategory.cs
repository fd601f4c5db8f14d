/*
 * Provides the "Tools" entry under "Network" with ping statistics and a reachability check. Ping
 * sends the requested number of pings through IPing, 10 ms apart, and collects the round-trip time
 * of every non-null reply. IsReachable needs at least one successful ping, then a TCP connect to
 * the given port within the timeout, using a client from the injected factory.
 */
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.DefaultTcpClientFactory;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.Wrappers;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.Tools.ReturnValues;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.Tools.Wrappers;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Tools;

public class ToolsCategory : IOpcCategory
{
    private readonly IPing InternalPing;
    private readonly IDefaultTcpClientFactory TcpClientFactory;

    public string Identifier => "Tools";

    public string ParentIdentifier => "Network";

    public string NameLanguageIdentifier => "Tools";

    public int SortPriority => 1;

    public string? OptionalBadgeIconIdentifier => null;

    public string[] AdditionalSearchTokens => Array.Empty<string>();


    public ToolsCategory(IPing ping, IDefaultTcpClientFactory factory)
    {
        InternalPing = ping;
        TcpClientFactory = factory;
    }

    public ToolsReturnValue Ping(string hostAddress, int pingCount, int timeOutInMilliseconds)
    {
        ToolsReturnValue result = new();
        // Failed replies also add their round-trip time, so they count toward the minimum, maximum
        // and average.
        List<long> pingTimesInMilliseconds = new();

        for (int i = 0; i < pingCount; i++)
        {
            IPingReply reply = InternalPing.Send(hostAddress, timeOutInMilliseconds);
            ProcessPingResult(reply, pingTimesInMilliseconds, result);
            Thread.Sleep(10);
        }

        // Max, Min and Average throw InvalidOperationException on an empty list, which happens
        // when pingCount is 0 or every reply is null.
        result.MaximumTimeInMilliseconds = pingTimesInMilliseconds.Max();
        result.MinimumTimeInMilliseconds = pingTimesInMilliseconds.Min();
        // For example, times of 1 and 2 ms average 1.5, which rounds away from zero to 2.
        result.AverageTimeInMilliseconds = (long)Math.Round(pingTimesInMilliseconds.Average(), MidpointRounding.AwayFromZero);

        return result;
    }

    private void ProcessPingResult(IPingReply reply, List<long> pingTimesInMilliseconds, ToolsReturnValue result)
    {
        // A null reply is skipped entirely: it is neither timed nor counted.
        if (reply != null)
        {
            pingTimesInMilliseconds.Add(reply.RoundtripTime);
            if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                result.SuccessfulPings++;
            else
                result.UnsuccessfulPings++;
        }
    }

    public bool IsReachable(string hostAddress, int port, int timeOutInMilliseconds)
    {
        ToolsReturnValue result = Ping(hostAddress, 1, timeOutInMilliseconds);
        // With no successful ping, no TCP attempt is made, so a host that drops pings reports
        // unreachable.
        if (result.SuccessfulPings == 0)
            return false;

        return TryIfConnectionToHostIsPossible(hostAddress, port, timeOutInMilliseconds);
    }

    private bool TryIfConnectionToHostIsPossible(string hostAddress, int port, int timeOutInMilliseconds)
    {
        bool success;
        using (IDefaultTcpClient client = TcpClientFactory.CreateDefaultTcpClient())
        {
            // WaitOne bounds the wait at the timeout, and EndConnect runs only if the attempt
            // completed. A refused connection also completes the wait, and EndConnect then
            // surfaces the socket error as an exception.
            IAsyncResult result = client.BeginConnect(hostAddress, port, null, null);
            success = result.AsyncWaitHandle.WaitOne(timeOutInMilliseconds);
            if (success)
                client.EndConnect(result);
            client.Close();
        }
        return success;
    }
}
