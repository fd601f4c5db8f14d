/*
 * Decides whether the request came from this machine. It is local when the remote address equals
 * the server's own address on the connection or is a loopback address.
 */
using Microsoft.AspNetCore.Http;
using System.Net.NetworkInformation;

namespace Norlerex.Smart.Website.Infrastructure.Extensions
{
    public static class LocalFilter
    {
        public static bool IsLocalRequest(this HttpContext context)
        {
            if (context.Connection.RemoteIpAddress.Equals(context.Connection.LocalIpAddress))
            {
                return true;
            }

            if (System.Net.IPAddress.IsLoopback(context.Connection.RemoteIpAddress))
            {
                return true;
            }

            return false;
        }
    }
}
