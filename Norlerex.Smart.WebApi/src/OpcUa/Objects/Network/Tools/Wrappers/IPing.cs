/*
 * Pings a host with a timeout in milliseconds and returns an IPingReply.
 */
namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Tools.Wrappers;

public interface IPing
{
    IPingReply Send(string hostAddress, int timeoutInMilliseconds);
}
