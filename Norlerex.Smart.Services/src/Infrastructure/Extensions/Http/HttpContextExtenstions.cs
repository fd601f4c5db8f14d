/*
 * Finds the name claim of the request's user and returns it as Base64-encoded UTF-8 for the
 * Authorization header. The caller must make sure context.User is not null.
 */
using System.Security.Claims;
using System.Text;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Smart.Services.Infrastructure.JsonConverters;
using Norlerex.Smart.Services.Infrastructure.NetworkHelpers;

namespace Norlerex.Smart.Services.Infrastructure.Extensions.Http;

public static class HttpContextExtenstions
{
    public static string GetCurrentUserNameBase64TextEncoded(this Microsoft.AspNetCore.Http.HttpContext context)
    {
        string userName = "";
        foreach (Claim claim in context.User.Claims)
        {
            // The claim type is compared ignoring case, and the first matching claim wins.
            if(claim.Type.IsTheSameIgnoreCase("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name"))
            {
                userName = claim.Value;
                break;
            }
        }

        if (string.IsNullOrWhiteSpace(userName))
            return string.Empty;

        // A missing or whitespace-only name yields an empty string. The name "user" becomes
        // "dXNlcg==".
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(userName));
    }
}
