/*
 * Chooses the authentication handler that serves a request, judging by where the request comes
 * from, what kind it is and its path. The checks run in a fixed order and the first match decides.
 * A local request always gets the local handler, whatever its path or headers, and a WebSocket
 * upgrade gets the WebSocket handler before any path rule is looked at.
 */
using Microsoft.AspNetCore.Http;
using System;

using Norlerex.Pks.WebApi.Domain.Service.Backup.FileDownload.Api;
using Norlerex.Pks.WebApi.Infrastructure.Extensions;

namespace Norlerex.Pks.WebApi.Infrastructure.Authentication.Handler
{
    public class AuthenticationHandlerDetermination
    {
        private readonly BasicAuthenticationHandler BasicAuthenticationHandler;
        private readonly ApiKeyAuthenticationHandler ApiKeyAuthenticationHandler;
        private readonly LocalAuthenticationHandler LocalAuthenticationHandler;
        private readonly WebSocketAuthHandler WebSocketAuthHandler;
        private readonly HttpRequestFunctions HttpRequestFunctions;
        private readonly AnonymousHandler AnonymousHandler;

        public AuthenticationHandlerDetermination(BasicAuthenticationHandler basicAuthenticationHandler, ApiKeyAuthenticationHandler apiKeyAuthenticationHandler, LocalAuthenticationHandler localAuthenticationHandler, WebSocketAuthHandler webSocketAuthHandler, HttpRequestFunctions httpRequestFunctions, AnonymousHandler anonymousHandler)
        {
            LocalAuthenticationHandler = localAuthenticationHandler;
            WebSocketAuthHandler = webSocketAuthHandler;
            HttpRequestFunctions = httpRequestFunctions;
            AnonymousHandler = anonymousHandler;
            ApiKeyAuthenticationHandler = apiKeyAuthenticationHandler;
            BasicAuthenticationHandler = basicAuthenticationHandler;
        }

        /// <summary>
        /// Path tests ignore case. For example, a remote GET to /api/v1.0/internal/x with an
        /// X-API-Key header gets the API key handler, and the same request without the header gets
        /// basic authentication.
        /// </summary>
        public virtual IApiAuthenticationHandler FindAuthenticationHandlerForRequest(HttpRequest request)
        {
            // Later order matters too: the /internal/ test comes before the file download test. A
            // path that matches both is therefore sent to API key or basic authentication, not to
            // the anonymous handler.
            if (HttpRequestFunctions.IsLocal(request))
            {
                return LocalAuthenticationHandler;
            }
            else if (request.HttpContext.WebSockets.IsWebSocketRequest)
                return WebSocketAuthHandler;
            else if (request.Path.ToString().StartsWith("/api/v1.0/sequences/GetImageForDisplayText/", StringComparison.InvariantCultureIgnoreCase))
                return AnonymousHandler;
            else if (request.Path.ToString().StartsWith("/api/v1.0/sequences/GetImage/", StringComparison.InvariantCultureIgnoreCase))
                return AnonymousHandler;
            else if (request.Path.ToString().Contains("/internal/", StringComparison.InvariantCultureIgnoreCase))
                return request.Headers.ContainsKey("X-API-Key") ? ApiKeyAuthenticationHandler : BasicAuthenticationHandler;
            else if (request.Path.ToString().StartsWith(FileDownloadController.FileDownloadUrl, StringComparison.InvariantCultureIgnoreCase))
                return AnonymousHandler;
            else if (request.Headers.ContainsKey("X-API-Key"))
                return ApiKeyAuthenticationHandler;
            else
                return BasicAuthenticationHandler;
        }
    }
}
