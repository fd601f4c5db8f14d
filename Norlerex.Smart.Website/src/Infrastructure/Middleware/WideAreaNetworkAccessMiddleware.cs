/*
 * Rejects requests from addresses outside the local network with an empty 403 response unless
 * wide-area access is permitted; when it is permitted, the address is not examined. Loopback
 * addresses and the IPv4 private ranges count as local, other IPv6 addresses do not. The result
 * for the last address seen is kept in static fields shared by all requests and guarded by a lock.
 */
using Norlerex.Smart.Website.Infrastructure.Hub;
using Microsoft.AspNetCore.Http;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Middleware
{
    public class WideAreaNetworkAccessMiddleware
    {
        private static readonly object IpCheckLock = new object();

        /// <summary>
        /// A single-entry cache: alternating clients overwrite each other and are recomputed each
        /// time.
        /// </summary>
        private static IPAddress? LastCheckedIp;

        private static bool WasLastCheckedIpLocal;

        private readonly ISecurityPermissionProvider WanAccessPermissionProvider;

        private readonly RequestDelegate Next;

        public WideAreaNetworkAccessMiddleware(RequestDelegate next, ISecurityPermissionProvider wanAccessPermissionProvider)
        {
            Next = next;
            WanAccessPermissionProvider = wanAccessPermissionProvider;
        }

        public async Task Invoke(HttpContext context)
        {
            if (!WanAccessAllowed() && !IsLocalNetwork(context))
            {
                await HandleUnAllowedResponse(context.Response);
            }
            else
            {
                await Next(context);
            }
        }

        public static bool IsLocalNetwork(HttpContext context)
        {
            if (Debugger.IsAttached)
            {
                return true;
            }

            // Requests without connection information are treated as remote.
            if (context?.Connection == null) return false;

            IPAddress remoteIpAddress = context.Connection.RemoteIpAddress;

            // The lock keeps the cached address and its result consistent while concurrent
            // requests read and write them.
            lock (IpCheckLock)
            {
                if (LastCheckedIp != null && LastCheckedIp.Equals(remoteIpAddress)) return WasLastCheckedIpLocal;
                if (IPAddress.IsLoopback(remoteIpAddress))
                {
                    WasLastCheckedIpLocal = true;
                }
                else if (remoteIpAddress.AddressFamily == AddressFamily.InterNetworkV6 && !remoteIpAddress.IsIPv4MappedToIPv6)
                {
                    WasLastCheckedIpLocal = false;
                }
                else
                {
                    byte[] address = remoteIpAddress.MapToIPv4().GetAddressBytes();
                    CheckIpAddress(address);
                }
                LastCheckedIp = remoteIpAddress;

                return WasLastCheckedIpLocal;
            }
        }

        private bool WanAccessAllowed()
        {
            return WanAccessPermissionProvider.IsWanAccessAllowed;
        }

        /// <summary>
        /// Virtual so that a derived class can shape the rejection. The body written here is empty.
        /// </summary>
        protected virtual async Task HandleUnAllowedResponse(HttpResponse response)
        {
            response.Clear();
            response.StatusCode = StatusCodes.Status403Forbidden;
            response.ContentType = "text/html";

            await response.WriteAsync("");
        }

        private static void CheckIpAddress(byte[] ip)
        {
            // IPv6 addresses that are not IPv4-mapped are decided by the caller and never reach
            // this check.
            switch (ip[0])
            {
                case 10:
                    // 10.0.0.0 to 10.255.255.255
                    WasLastCheckedIpLocal = true;
                    break;
                case 127:
                    // 127.0.0.0 to 127.255.255.255
                    WasLastCheckedIpLocal = true;
                    break;
                case 172:
                    // 172.16.0.0 to 172.31.255.255
                    WasLastCheckedIpLocal = (ip[1] >= 16 && ip[1] < 32);
                    break;
                case 192:
                    // 192.168.0.0 to 192.168.255.255
                    WasLastCheckedIpLocal = (ip[1] == 168);
                    break;
                default:
                    // Not a local network address
                    WasLastCheckedIpLocal = false;
                    break;
            }
        }
    }
}
