/*
 * Builds a basic-scheme authorization header whose parameter is the current user's name,
 * Base64-encoded from the request's claims, or a header with no parameter when no request context
 * exists.
 */
using Norlerex.Pks.Services.Infrastructure.Extensions.Http;
using Microsoft.AspNetCore.Http;
using System.Net.Http.Headers;

namespace Norlerex.Pks.Services.Infrastructure.DataAccess.HttpElements
{
    public class AuthentificationProviderByHttpContext : IAuthentificationProvider
    {
        private const string AuthorizationScheme = "basic";
        public AuthentificationProviderByHttpContext(IHttpContextAccessor httpContext)
        {
            // Captured once at construction, so later calls use that request's user; a null
            // accessor counts as no context.
            HttpContext = httpContext?.HttpContext;
        }

        private readonly HttpContext HttpContext;

        public AuthenticationHeaderValue GetAuthentification()
        {
            if (HttpContext == null)
                return new AuthenticationHeaderValue(AuthorizationScheme);
            return AuthentificationByUserName();
        }

        private AuthenticationHeaderValue AuthentificationByUserName()
        {
            return new AuthenticationHeaderValue(AuthorizationScheme, HttpContext.GetCurrentUserNameBase64TextEncoded());
        }
    }
}
