/*
 * Rejects requests from outside private networks unless wide-area access is permitted. Addresses
 * are classified by their first octets. The result for the most recent address is cached in static
 * fields under a lock, shared by every instance and request.
 */
namespace Norlerex.Pks.Website.Infrastructure.Middleware;

using Norlerex.Pks.Website.Infrastructure.Hub;
using Microsoft.AspNetCore.Http;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public class WideAreaNetworkAccessMiddleware
{
    private static readonly object LastCheckedIpLock = new();
    private static IPAddress LastCheckedIp;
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
        // The permission is checked first; the address is only classified when wide-area access is
        // off.
        if(!WanAccessAllowed() && !IsLocalNetwork(context))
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
        // With a debugger attached, every caller counts as local.
        if(Debugger.IsAttached)
            return true;

        if(context == null || context.Connection == null)
            return false;

        var remoteIp = context.Connection.RemoteIpAddress;

        lock(LastCheckedIpLock)
        {
            // One-entry cache: a repeat of the last address returns its stored result, and any
            // other address replaces it.
            if(LastCheckedIp != null && LastCheckedIp.Equals(remoteIp))
                return WasLastCheckedIpLocal;

            var splittedIp = remoteIp.MapToIPv4().GetAddressBytes();
            if(remoteIp.AddressFamily == AddressFamily.InterNetworkV6 && !remoteIp.IsIPv4MappedToIPv6)
                splittedIp = (IPAddress.IsLoopback(remoteIp) ? IPAddress.Loopback : IPAddress.None).GetAddressBytes();
            bool isLocal;

            switch(splittedIp[0])
            {
                case 10:
                    isLocal = true;
                    break;

                case 127:
                    isLocal = true;
                    break;

                case 172:
                    isLocal = splittedIp[1] >= 16 && splittedIp[1] < 32;
                    break;

                case 192:
                    isLocal = splittedIp[1] == 168;
                    break;

                default:
                    isLocal = false;
                    break;
            }

            WasLastCheckedIpLocal = isLocal;
            LastCheckedIp = remoteIp;

            return isLocal;
        }
    }

    private bool WanAccessAllowed()
    {
        return WanAccessPermissionProvider.IsWanAccessAllowed;
    }

    /// <summary>
    /// Clears anything written so far and ends the pipeline with a 403 and a short HTML body;
    /// virtual so a subclass can replace the response.
    /// </summary>
    protected virtual async Task HandleUnAllowedResponse(HttpResponse response)
    {
        response.Clear();
        response.StatusCode = StatusCodes.Status403Forbidden;
        response.ContentType = "text/html";

        await response.WriteAsync("<h1 style='color:red;'>Access denied!</h1>");
    }
}
