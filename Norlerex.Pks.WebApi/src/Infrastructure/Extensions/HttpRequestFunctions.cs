using Microsoft.AspNetCore.Http;

namespace Norlerex.Pks.WebApi.Infrastructure.Extensions
{
    public class HttpRequestFunctions
    {
        /// <summary>
        /// Only the 127.x.x.x loopback range counts as local; IPv6 callers are first mapped to
        /// IPv4.
        /// </summary>
        public virtual bool IsLocal(HttpRequest request)
        {
            byte[] bytes = request.HttpContext.Connection.RemoteIpAddress.MapToIPv4().GetAddressBytes();
            if (bytes[0] == 127)
                return true;
            return false;
        }

        /// <summary>
        /// True for the private ranges 10/8, 172.16/12 and 192.168/16, and for loopback.
        /// </summary>
        public bool IsLocalNetwork(HttpRequest request)
        {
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
