using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Settings.Security.Storage;
using Microsoft.AspNetCore.Http;


namespace Norlerex.Pks.WebApi.Infrastructure.Middleware;

public class WideAreaNetworkAccessMiddleware
{
    private readonly RequestDelegate Next;
    private readonly object LastCheckedIpLock = new object();
    /// <summary>
    /// A one-entry cache of the last remote address and its result, shared across requests because
    /// middleware is created once; guarded by LastCheckedIpLock.
    /// </summary>
    private IPAddress? LastCheckedIp;
    private bool WasLastCheckedIpLocal = false;


    public WideAreaNetworkAccessMiddleware(RequestDelegate next)
    {
        this.Next = next;
    }

    public async Task Invoke(HttpContext context)
    {
        // The WAN setting is checked first, so the address classification runs only when remote
        // access is disabled.
        if (!WanAccessAllowed() && !IsLocalNetwork(context))
        {
            await HandleUnAllowedResponse(context.Response);
            return;
        }

        await Next.Invoke(context);
    }

    private bool IsLocalNetwork(HttpContext context)
    {
        // With a debugger attached every caller counts as local.
        if (Debugger.IsAttached)
        {
            return true;
        }

        var remoteIpAddress = context.Connection.RemoteIpAddress;

        lock (LastCheckedIpLock)
        {
            if (LastCheckedIp != null && LastCheckedIp.Equals(remoteIpAddress))
                return WasLastCheckedIpLocal;
        }

        var bytes = remoteIpAddress.AddressFamily == AddressFamily.InterNetwork || remoteIpAddress.IsIPv4MappedToIPv6
            ? remoteIpAddress.MapToIPv4().GetAddressBytes()
            : new byte[4];

        bool isLocal;

        if (IPAddress.IsLoopback(remoteIpAddress))
        {
            isLocal = true;
        }
        else
        {
            switch (bytes[0])
            {
                case 10:
                    isLocal = true;
                    break;

                case 127:
                    isLocal = true;
                    break;

                case 172:
                    isLocal = bytes[1] >= 16 && bytes[1] < 32;
                    break;

                // Only 192.168.x.x counts as local here; other 192.x addresses do not.
                case 192:
                    isLocal = bytes[1] == 168;
                    break;

                default:
                    isLocal = false;
                    break;
            }
        }

        // The cache is written under a lock separate from the read, so two requests racing can
        // each compute the result; the last one to finish is what is stored.
        lock (LastCheckedIpLock)
        {
            LastCheckedIp = remoteIpAddress;
            WasLastCheckedIpLocal = isLocal;
        }

        return isLocal;
    }

    private static bool WanAccessAllowed()
    {
        // The current security settings are read on every request that reaches this check.
        return SecuritySettingsServiceDb.GetCurrentSettings()
            .AllowNetworkRequestsFromWan;
    }

    /// <summary>
    ///     close request in case we are not allowed.
    ///     the code here is mainly copied from an old Middleware issue
    ///     see https://stackoverflow.com/a/44380974.
    /// </summary>
    /// <param name="response"> The http Response to close and optimize </param>
    protected virtual async Task HandleUnAllowedResponse(HttpResponse response)
    {
        response.Clear();
        response.StatusCode = 403;
        response.ContentType = "text/html";

        // The body is empty; the write only completes the 403 response without passing the request
        // on.
        await response.WriteAsync("");
    }
}
