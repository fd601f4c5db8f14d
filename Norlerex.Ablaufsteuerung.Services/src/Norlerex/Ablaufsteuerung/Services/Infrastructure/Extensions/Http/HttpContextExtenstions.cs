/*
 * Returns the current user's name-identifier claim as Base64 of its UTF-8 bytes, or an empty
 * string when there is no context, no such claim, or only whitespace.
 */
using System;
using System.Text;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.Extensions.Http
{
    public static class HttpContextExtenstions
    {
        public static string GetCurrentUserNameBase64TextEncoded(this HttpContext context)
        {
            var textToEncode = context?.User.FindFirst("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier")?.Value;
            if (string.IsNullOrWhiteSpace(textToEncode))
            {
                return string.Empty;
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(textToEncode));
        }
    }
}
