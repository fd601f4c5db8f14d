/*
 * Authenticates requests with HTTP Basic credentials once
 * ActivatableModulesDb.HasIndustry40Licence reports true. The Authorization header parameter is
 * Base64-decoded to "username:password" text and split. The two parts go to
 * IUserAuthenticationService.AuthenticateByCredentials, whose result is returned as the user.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Microsoft.AspNetCore.Http;
using System;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.Authentication.Handler
{
    public class BasicAuthenticationHandler : IApiAuthenticationHandler
    {
        private readonly IUserAuthenticationService UserAuthenticationService;
        private readonly IActivatableModulesDb ActivatableModulesDb;

        public BasicAuthenticationHandler(IUserAuthenticationService userAuthenticationService, IActivatableModulesDb activatableModulesDb)
        {
            UserAuthenticationService = userAuthenticationService;
            ActivatableModulesDb = activatableModulesDb;
        }

        public virtual async Task<User> GetUserFromHandlerOrNull(HttpRequest request)
        {
            // Runs before the header is read, so without the licence every request throws, with or
            // without credentials.
            await EnsureLicencedApi();

            AuthenticationHeaderValue authHeader = AuthenticationHeaderValue.Parse(request.Headers["Authorization"]);
            byte[] credentialBytes = Convert.FromBase64String(authHeader.Parameter);
            string stringAuth = Encoding.UTF8.GetString(credentialBytes);
            // Splits at the first colon only, so a password may contain colons: "op:a:b" gives
            // user "op" and password "a:b". With no colon, IndexOf returns -1 and Substring
            // throws.
            int seperatorIndex = stringAuth.IndexOf(':');
            string username = stringAuth.Substring(0, seperatorIndex);
            string password = stringAuth.Substring(seperatorIndex + 1);
            return UserAuthenticationService.AuthenticateByCredentials(username, password);
        }
        private async Task EnsureLicencedApi()
        {
            bool hasLicence = ActivatableModulesDb.HasIndustry40Licence();
            if (!hasLicence)
                throw new Exception("No licence found. Please assign a licence in the NORLEREX App Store");
        }
    }
}
