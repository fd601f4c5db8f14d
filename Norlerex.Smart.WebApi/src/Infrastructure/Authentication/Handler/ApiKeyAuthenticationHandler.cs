/*
 * Authenticates a request by the token in its X-API-Key header, but only while the Industry 4.0
 * licence is present. Without the licence it throws instead of returning a user. The caller turns
 * that exception's message into the failure reason.
 */
using System.Net.Http.Headers;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Smart.WebApi.Infrastructure.Exceptions;
using Microsoft.AspNetCore.Http;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.WebApi.Infrastructure.Authentication.Handler
{
    public class ApiKeyAuthenticationHandler : IApiAuthenticationHandler
    {
        private readonly IUserAuthenticationService UserAuthenticationService;
        private readonly IActivatableModulesDb ActivatableModulesDb;

        public ApiKeyAuthenticationHandler(IUserAuthenticationService userAuthenticationService, IActivatableModulesDb activatableModulesDb)
        {
            UserAuthenticationService = userAuthenticationService;
            ActivatableModulesDb = activatableModulesDb;
        }

        /// <summary>
        /// The licence check runs first, so without a licence no header is read and no token lookup
        /// happens.
        /// </summary>
        public virtual async Task<User> GetUserFromHandlerOrNull(HttpRequest request)
        {
            await EnsureLicencedApi();

            // The header value is parsed as an authentication header and turned back into text,
            // and that text is the token passed on.
            var authHeader = AuthenticationHeaderValue.Parse(request.Headers["X-API-Key"]);
            var apiToken = authHeader.ToString();

            // An empty token gives null, which the caller reports as invalid credentials.
            if (string.IsNullOrEmpty(apiToken))
                return null;

            // The service's result is returned unchanged, null included.
            return UserAuthenticationService.AuthenticateByToken(apiToken);
        }

        private async Task EnsureLicencedApi()
        {
            var hasLicence = ActivatableModulesDb.HasIndustry40Licence();

            if (!hasLicence)
                throw new LicenseNotFoundException("No licence for Industry 4.0 asssigend. Please assign a licence in the NORLEREX App Store");
        }
    }
}
