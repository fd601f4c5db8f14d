/*
 * Blocks requests from outside the local network with an empty 403 response, unless the security
 * settings allow WAN access; all other requests pass to the next middleware. HttpRequestFunctions
 * decides whether a request is local. That result is cached for only the most recent remote
 * address, behind a lock, because one middleware instance serves concurrent requests.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Settings.Security.Storage;
using Norlerex.Pks.WebApi.Infrastructure.Extensions;
using Microsoft.AspNetCore.Http;


namespace Norlerex.Pks.WebApi.Infrastructure.Middleware;

public class WideAreaNetworkAccessMiddleware
{
    private readonly RequestDelegate Next;
    private readonly HttpRequestFunctions HttpRequestFunctions;
    private readonly object LastCheckedIpLock = new object();
    private IPAddress? LastCheckedIp;
    private bool WasLastCheckedIpLocal = false;


    public WideAreaNetworkAccessMiddleware(RequestDelegate next, HttpRequestFunctions httpRequestFunctions)
    {
        this.Next = next;
        this.HttpRequestFunctions = httpRequestFunctions;
    }

    public async Task Invoke(HttpContext context)
    {
        // WAN permission is checked first, so when it is granted, the locality test and its cache
        // are skipped entirely.
        if (!WanAccessAllowed() && !IsLocalNetwork(context))
        {
            await HandleUnAllowedResponse(context.Response);
            return;
        }

        await Next.Invoke(context);
    }

    private bool IsLocalNetwork(HttpContext context)
    {
        // With a debugger attached, every request counts as local.
        if (Debugger.IsAttached)
        {
            return true;
        }

        var remoteIpAddress = context.Connection.RemoteIpAddress;

        lock (LastCheckedIpLock)
        {
            // Only one address is remembered. A request from a different address misses the cache,
            // recomputes the result and replaces the entry. A null remote address is stored as
            // null and so never hits.
            if (LastCheckedIp != null && LastCheckedIp.Equals(remoteIpAddress))
                return WasLastCheckedIpLocal;
        }

        bool isLocal = HttpRequestFunctions.IsLocalNetwork(context.Request);

        lock (LastCheckedIpLock)
        {
            LastCheckedIp = remoteIpAddress;
            WasLastCheckedIpLocal = isLocal;
        }

        return isLocal;
    }

    private static bool WanAccessAllowed()
    {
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
        response.StatusCode = StatusCodes.Status403Forbidden;
        response.ContentType = "text/html";

        await response.WriteAsync("");
    }
}
