/*
 * Builds the outgoing Authorization header from the current request's user. It uses the "basic"
 * scheme with the Base64-encoded user name as the parameter, or with no parameter when there is no
 * context or no user.
 */
using System.Net.Http.Headers;
using Norlerex.Smart.Services.Infrastructure.Extensions.Http;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Smart.Services.Infrastructure.DataAccess.HttpElements;

public class AuthentificationProviderByHttpContext : IAuthentificationProvider
{
    private readonly HttpContext HttpContext;
    private const string AuthorizationScheme = "basic";

    public AuthentificationProviderByHttpContext(IHttpContextAccessor httpContext)
    {
        // The context is captured once at construction, so a provider built outside a request
        // always sends the bare scheme.
        this.HttpContext = httpContext?.HttpContext;
    }

    public AuthenticationHeaderValue GetAuthentification()
    {
        try
        {
            if (HttpContext == null || HttpContext.User == null)
                return new AuthenticationHeaderValue(AuthorizationScheme);
        }
        catch (ObjectDisposedException disposedException)
        {
            // An ObjectDisposedException while reading User produces the same bare header.
            return new AuthenticationHeaderValue(AuthorizationScheme);
        }

        return AuthentificationByUserName();
    }

    private AuthenticationHeaderValue AuthentificationByUserName()
    {
        return new AuthenticationHeaderValue(AuthorizationScheme, HttpContext.GetCurrentUserNameBase64TextEncoded());
    }
}
