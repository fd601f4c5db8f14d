using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Norlerex.Smart.WebApi.Domain.Settings.Security.Storage;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Smart.WebApi.Infrastructure.Middleware;

/// <summary>
/// Answers 403 with the index page for non-private addresses unless the security settings allow WAN
/// access.
/// </summary>
public class WideAreaNetworkAccessMiddleware
{
    private IPAddress LastCheckedIp;
    private bool WasLastCheckedIpLocal;
    private readonly object LastCheckedIpLock = new();
    private readonly RequestDelegate Next;

    public WideAreaNetworkAccessMiddleware(RequestDelegate next)
    {
        Next = next;
    }

    public async Task Invoke(HttpContext context)
    {
        // Settings are read on every request, so a settings change applies to the next request.
        if (!WanAccessAllowed() && !IsLocalNetwork(context))
        {
            await HandleUnAllowedResponse(context.Response);
            return;
        }

        await Next.Invoke(context);
    }

    private bool IsLocalNetwork(HttpContext context)
    {
        // With a debugger attached every address counts as local.
        if (Debugger.IsAttached)
            return true;

        var remoteIpAddress = context.Connection.RemoteIpAddress;

        // One middleware instance serves all requests, so the single-entry cache of the last
        // address is guarded by this lock.
        lock (LastCheckedIpLock)
        {
            if (LastCheckedIp != null &&
                LastCheckedIp.Equals(remoteIpAddress))
                return WasLastCheckedIpLocal;

            var ipParts = remoteIpAddress.AddressFamily == AddressFamily.InterNetwork || remoteIpAddress.IsIPv4MappedToIPv6
                ? remoteIpAddress.MapToIPv4().GetAddressBytes()
                : new byte[4];

            LastCheckedIp = remoteIpAddress;

            // Also covers IPv6 ::1, which the byte checks below would not treat as local.
            if (IPAddress.IsLoopback(LastCheckedIp))
            {
                WasLastCheckedIpLocal = true;
                return WasLastCheckedIpLocal;
            }

            switch (ipParts[0])
            {
                case 10: WasLastCheckedIpLocal = true; break;
                case 127: WasLastCheckedIpLocal = true; break;
                case 172:
                    WasLastCheckedIpLocal = (ipParts[1] >= 16) && (ipParts[1] < 32);
                    break;
                case 192: WasLastCheckedIpLocal = (ipParts[1] == 168); break;
                default: WasLastCheckedIpLocal = false; break;
            }

            return WasLastCheckedIpLocal;
        }
    }

    private static bool WanAccessAllowed() => SecuritySettingsServiceDb
        .GetCurrentSettings().AllowNetworkRequestsFromWan;

    protected virtual async Task HandleUnAllowedResponse(HttpResponse response)
    {
        response.Clear();
        response.StatusCode = StatusCodes.Status403Forbidden;
        response.ContentType = "text/html";

        // Sends the index page with the placeholder token removed.
        await response.WriteAsync(Resources.WebApiResources.index
            .Replace("changeme:token", string.Empty));
    }
}
