/*
 * Authenticates a request by its X-API-Key header once the licence check has passed. It returns
 * the user the token belongs to, or null when the header yields no token.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Microsoft.AspNetCore.Http;
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.Authentication.Handler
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

        public async virtual Task<User> GetUserFromHandlerOrNull(HttpRequest request)
        {
            await EnsureLicencedApi();

            // The header value is parsed and turned back into a string, and that whole string is
            // passed on as the token.
            AuthenticationHeaderValue authHeader = AuthenticationHeaderValue.Parse(request.Headers["X-API-Key"]);
            string apiToken = authHeader.ToString();

            if (string.IsNullOrEmpty(apiToken))
                return null;

            return UserAuthenticationService.AuthenticateByToken(apiToken);
        }

        /// <summary>
        /// Throws when no licence is assigned, so no user lookup runs. WebApiAuthenticationHandler
        /// catches the exception and fails authentication with its message.
        /// </summary>
        private async Task EnsureLicencedApi()
        {
            bool hasLicence = ActivatableModulesDb.HasIndustry40Licence();
            if (!hasLicence)
                throw new Exception("No licence for Industry 4.0 asssigend. Please assign a licence in the NORLEREX App Store");
        }
    }
}
