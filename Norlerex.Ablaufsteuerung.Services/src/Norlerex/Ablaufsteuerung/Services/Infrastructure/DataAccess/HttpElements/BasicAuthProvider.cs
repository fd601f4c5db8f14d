/*
 * Produces a basic authorization header from a fixed user name and password.
 */
using System.Net.Http.Headers;
using System.Text;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements
{
	public class BasicAuthProvider : IAuthentificationProvider
	{
		private readonly string UserName;
		private readonly string Password;

		public BasicAuthProvider(string userName, string password)
		{
			this.UserName = userName;
			this.Password = password;
		}

		public System.Net.Http.Headers.AuthenticationHeaderValue GetAuthentification()
		{
			// The credential is user:password in UTF-8, then Base64; for example, user a with
			// password b gives YTpi.
			string credential = System.Convert.ToBase64String(
								Encoding.UTF8.GetBytes(this.UserName + ":" + this.Password));

			return new AuthenticationHeaderValue("basic", credential);
		}
	}
}
