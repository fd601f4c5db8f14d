/*
 * Tells whether the current HTTP request came from this machine, judged only by the connection's
 * remote address.
 */
using System.Net;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Pks.Website.Infrastructure.Extensions
{
    public static class LocalFilter
    {
        public static bool IsLocalRequest(this HttpContext context)
        {
            // Request from the instance's own address
            if (context.Connection.RemoteIpAddress.Equals(context.Connection.LocalIpAddress))
            {
                return true;
            }

            // Request from the loopback adapter
            if (IPAddress.IsLoopback(context.Connection.RemoteIpAddress))
            {
                return true;
            }

            return false;
        }
    }
}
