/*
 * Authenticates API requests with HTTP Basic credentials, but first checks that the licence for
 * this API is present. The Authorization header is decoded into a user name and a password, and
 * the pair goes to the user authentication service, which produces the resulting user.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Http;
using Norlerex.Smart.WebApi.Infrastructure.Exceptions;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;

namespace Norlerex.Smart.WebApi.Infrastructure.Authentication.Handler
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
            // The licence check runs before the header is read. Without a licence, a
            // LicenseNotFoundException is thrown whatever credentials were sent.
            await EnsureLicencedApi();

            // The header parameter is expected to be Base64 text that decodes to "user:password".
            // A malformed header or malformed Base64 throws from Parse or from FromBase64String.
            var authHeader = AuthenticationHeaderValue.Parse(request.Headers["Authorization"]);
            var credentialBytes = Convert.FromBase64String(authHeader.Parameter);
            var stringAuth = Encoding.UTF8.GetString(credentialBytes);

            // The split happens at the first colon, so "admin:a:b" gives user "admin" and password
            // "a:b". With no colon, IndexOf returns -1 and Substring(0, -1) throws
            // ArgumentOutOfRangeException.
            var seperatorIndex = stringAuth.IndexOf(':');
            var username = stringAuth.Substring(0, seperatorIndex);
            var password = stringAuth.Substring(seperatorIndex + 1);

            return UserAuthenticationService.AuthenticateByCredentials(username, password);
        }

        /// <summary>
        /// There is nothing to await here, so the method completes synchronously. The exception
        /// reaches the caller through the awaited task.
        /// </summary>
        private async Task EnsureLicencedApi()
        {
            var hasLicence = ActivatableModulesDb.HasIndustry40Licence();

            if (!hasLicence)
                throw new LicenseNotFoundException("No licence found. Please assign a licence in the NORLEREX App Store");
        }
    }
}
