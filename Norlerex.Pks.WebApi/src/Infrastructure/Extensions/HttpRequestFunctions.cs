using Microsoft.AspNetCore.Http;

namespace Norlerex.Pks.WebApi.Infrastructure.Extensions
{
    public class HttpRequestFunctions
    {
        /// <summary>
        /// Only loopback counts as local: the 127.x.x.x range, also IPv4-mapped, or the IPv6
        /// loopback address; any other IPv6 caller is not local.
        /// </summary>
        public virtual bool IsLocal(HttpRequest request)
        {
            var address = request.HttpContext.Connection.RemoteIpAddress;
            if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 && !address.IsIPv4MappedToIPv6)
                return System.Net.IPAddress.IsLoopback(address);

            byte[] bytes = request.HttpContext.Connection.RemoteIpAddress.MapToIPv4().GetAddressBytes();
            if (bytes[0] == 127)
                return true;
            return false;
        }

        /// <summary>
        /// True for the private ranges 10/8, 172.16/12 and 192.168/16, and for loopback; an IPv6
        /// caller that is not IPv4-mapped counts only as the IPv6 loopback address.
        /// </summary>
        public bool IsLocalNetwork(HttpRequest request)
        {
            var address = request.HttpContext.Connection.RemoteIpAddress;
            if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 && !address.IsIPv4MappedToIPv6)
                return System.Net.IPAddress.IsLoopback(address);

            byte[] bytes = request.HttpContext.Connection.RemoteIpAddress.MapToIPv4().GetAddressBytes();

            switch (bytes[0])
            {
                case 10:
                case 127:
                    return true;
                case 172:
                    // The second byte must be between 16 and 31; for example 172.20.x.x passes and
                    // 172.32.x.x does not.
                    return bytes[1] >= 16 && bytes[1] < 32;
                case 192:
                    return bytes[1] == 168;
                default:
                    return false;
            }
        }
    }
}
