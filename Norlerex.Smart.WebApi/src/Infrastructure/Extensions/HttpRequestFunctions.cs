/*
 * Classifies a request's remote address as loopback or private network. IPv6 addresses that are
 * not IPv4-mapped count only when they are loopback. IPv4 and mapped addresses are judged by their
 * leading octets.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Smart.WebApi.Infrastructure.Extensions;

public class HttpRequestFunctions
{
    public virtual bool IsLocal(HttpRequest request)
    {
        var address = request.HttpContext.Connection.RemoteIpAddress;
        if (address.AddressFamily == AddressFamily.InterNetworkV6 && !address.IsIPv4MappedToIPv6)
            return IPAddress.IsLoopback(address);

        var bytes = request.HttpContext.Connection.RemoteIpAddress.MapToIPv4().GetAddressBytes();

        // localhost
        if (bytes[0] == 127)
            return true;

        return false;
    }

    public bool IsLocalNetwork(HttpRequest request)
    {
        var address = request.HttpContext.Connection.RemoteIpAddress;
        if (address.AddressFamily == AddressFamily.InterNetworkV6 && !address.IsIPv4MappedToIPv6)
            return IPAddress.IsLoopback(address);

        var bytes = request.HttpContext.Connection.RemoteIpAddress.MapToIPv4().GetAddressBytes();

        switch (bytes[0])
        {
            case 10: // 10.0.0.0/8
                return true;
            case 127: // 127.0.0.0/8
                return true;
            case 172: // 172.16.0.0/12
                return bytes[1] >= 16 && bytes[1] < 32;
            case 192: // 192.168.0.0/16
                return bytes[1] == 168;
            default:
                return false;
        }
    }
}
