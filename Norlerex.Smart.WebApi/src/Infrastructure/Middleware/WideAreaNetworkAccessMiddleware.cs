/*
 * ASP.NET Core middleware that returns a 403 HTML page to callers outside the local network unless
 * the security settings allow WAN requests. Invoke reads that setting on each request and only
 * then checks whether the caller is local, caching the answer for the most recent remote IP.
 */
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using Norlerex.Smart.WebApi.Domain.Settings.Security.Storage;
using Norlerex.Smart.WebApi.Infrastructure.Extensions;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Smart.WebApi.Infrastructure.Middleware;

public class WideAreaNetworkAccessMiddleware
{
    /// <summary>
    /// Single-entry cache, so two clients taking turns force a fresh check each time. The lock
    /// guards it because one middleware instance serves concurrent requests.
    /// </summary>
    private IPAddress LastCheckedIp;
    private bool WasLastCheckedIpLocal;
    private readonly object LastCheckedIpLock = new();
    private readonly RequestDelegate Next;
    private readonly HttpRequestFunctions HttpRequestFunctions;

    public WideAreaNetworkAccessMiddleware(RequestDelegate next, HttpRequestFunctions httpRequestFunctions)
    {
        Next = next;
        HttpRequestFunctions = httpRequestFunctions;
    }

    public async Task Invoke(HttpContext context)
    {
        // The WAN setting is checked first, so the local check and its cache are skipped when WAN
        // access is on.
        if (!WanAccessAllowed() && !IsLocalNetwork(context))
        {
            await HandleUnAllowedResponse(context.Response);
            return;
        }

        await Next.Invoke(context);
    }

    private bool IsLocalNetwork(HttpContext context)
    {
        // With a debugger attached, every caller counts as local.
        if (Debugger.IsAttached)
            return true;

        var remoteIpAddress = context.Connection.RemoteIpAddress;

        lock (LastCheckedIpLock)
        {
            // A null remote address never matches the cache, so it is checked again on every
            // request.
            if (LastCheckedIp != null &&
                LastCheckedIp.Equals(remoteIpAddress))
                return WasLastCheckedIpLocal;

            LastCheckedIp = remoteIpAddress;
            WasLastCheckedIpLocal = HttpRequestFunctions.IsLocalNetwork(context.Request);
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

        // Virtual so subclasses can change the rejection. The body is the index resource with its
        // token placeholder replaced by an empty string.
        await response.WriteAsync(Resources.WebApiResources.index
            .Replace("changeme:token", string.Empty));
    }
}
