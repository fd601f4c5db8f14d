/*
 * Returns a basic authorization header that has the scheme only and no credential parameter.
 */
using System.Net.Http.Headers;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements
{
	public class EmtptyAuthentificationProvider : IAuthentificationProvider
	{
		public AuthenticationHeaderValue GetAuthentification()
		{
			return new System.Net.Http.Headers.AuthenticationHeaderValue("basic");
		}
	}
}
