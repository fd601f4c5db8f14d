/*
 * Builds a basic authorization header from the current HTTP request's user name, Base64-encoded by
 * an extension method. The context is captured once, in the constructor. If there is none, the
 * header carries only the scheme with no parameter.
 */
using System.Net.Http.Headers;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Extensions.Http;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements
{
	public class AuthentificationProviderByHttpContext : IAuthentificationProvider
	{
		private const string AuthorizationScheme = "basic";
		private readonly HttpContext HttpContext;

		public AuthentificationProviderByHttpContext(IHttpContextAccessor httpContext)
		{
			// A null accessor and an accessor without a current request both leave the context
			// null.
			this.HttpContext = httpContext?.HttpContext;
		}

		public System.Net.Http.Headers.AuthenticationHeaderValue GetAuthentification()
		{
			if (this.HttpContext == null)
			{
				return new AuthenticationHeaderValue(AuthorizationScheme);
			}

			return this.AuthentificationByUserName();
		}

		private System.Net.Http.Headers.AuthenticationHeaderValue AuthentificationByUserName()
		{
			return new AuthenticationHeaderValue(AuthorizationScheme, this.HttpContext.GetCurrentUserNameBase64TextEncoded());
		}
	}
}
