/*
 * Finds the current user's name claim and returns it UTF-8 encoded as Base64, or an empty string
 * when there is none.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Microsoft.AspNetCore.Http;
using System;
using System.Text;

namespace Norlerex.Pks.Services.Infrastructure.Extensions.Http
{
    public static class HttpContextExtenstions
    {
        /// <returns>Liefert den Base64 Kodiert gemachten Nutzernamen.</returns>
        public static string GetCurrentUserNameBase64TextEncoded(this HttpContext context)
        {
            var username = "";
            foreach (var claim in context.User.Claims)
            {
                // Only the first claim of the standard name type is used, and a blank value yields
                // an empty string; for example, the name "abc" encodes to "YWJj".
                if (claim.Type.IsTheSameIgnoreCase("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name"))
                {
                    username = claim.Value;
                    break;
                }
            }

            if (string.IsNullOrWhiteSpace(username))
            {
                return string.Empty;
            }

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(username));
        }
    }
}
