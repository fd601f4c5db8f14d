/*
 * Admits WebSocket connection requests and always returns the built-in System Expert user. A valid
 * token in the query string skips the licence check. Without one, the licence must be present, or
 * a LicenseNotFoundException is thrown.
 */
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Smart.WebApi.Domain.Internal.WebsocketAuth.Storage;
using Norlerex.Smart.WebApi.Infrastructure.Exceptions;
using Microsoft.AspNetCore.Http;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.WebApi.Infrastructure.Authentication.Handler
{
    public class WebSocketAuthHandler : IApiAuthenticationHandler
    {
        private readonly IActivatableModulesDb ActivatableModulesDb;
        private readonly IWebSocketAuth Auth;

        public WebSocketAuthHandler(IWebSocketAuth auth, IActivatableModulesDb activatableModulesDb)
        {
            ActivatableModulesDb = activatableModulesDb;
            Auth = auth;
        }

        public async Task<User> GetUserFromHandlerOrNull(HttpRequest request)
        {
            // The token is read only from the "token" query parameter. Headers are not consulted.
            if (request.QueryString.HasValue)
            {
                var token = request.Query["token"];

                if(!string.IsNullOrEmpty(token))
                {
                    // A valid token returns at once, before and instead of the licence check.
                    if(Auth.IsTokenValid(token))
                        return DefaultUser();
                }
            }
            
            // Reached when there is no query string, the token is empty, or the token is invalid.
            // In these cases the licence alone decides the outcome.
            await EnsureLicencedApi();

            // The same System user is returned as for the token path. The path taken changes only
            // whether the licence check can throw.
            return DefaultUser();

        }

        /// <summary>
        /// The body is synchronous. A missing licence surfaces as the exception on the returned
        /// task.
        /// </summary>
        private async Task EnsureLicencedApi()
        {
            var hasLicence = ActivatableModulesDb.HasIndustry40Licence();

            if (!hasLicence)
                throw new LicenseNotFoundException("No licence found. Please assign a licence in the NORLEREX App Store");
        }

        private static User DefaultUser()
        {
            return new User
            {
                UserId = "System",
                UserName = "System",
                UserGroup = UserGroup.Expert,
                IsUserActive = true
            };
        }
    }
}
