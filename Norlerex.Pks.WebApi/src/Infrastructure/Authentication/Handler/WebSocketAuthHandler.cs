/*
 * Authenticates WebSocket requests by a token passed in the query string. A token accepted by
 * IWebSocketAuth.IsTokenValid yields the built-in Expert "System" user. In every other case the
 * licence check runs: it throws when HasIndustry40Licence is false and otherwise the method
 * returns null.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Pks.WebApi.Domain.Internal.WebsocketAuth.Storage;
using Microsoft.AspNetCore.Http;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.Authentication.Handler
{
    public class WebSocketAuthHandler : IApiAuthenticationHandler
    {
        private readonly IActivatableModulesDb ActivatableModulesDb;

        private readonly Domain.Internal.WebsocketAuth.Storage.IWebSocketAuth Auth;

        public WebSocketAuthHandler(IWebSocketAuth auth, IActivatableModulesDb activatableModulesDb)
        {
            ActivatableModulesDb = activatableModulesDb;
            Auth = auth;
        }

        public async Task<User> GetUserFromHandlerOrNull(HttpRequest request)
        {
            if (request.QueryString.HasValue)
            {
                var tokenValue = request.Query["token"];

                if (!string.IsNullOrEmpty(tokenValue))
                {
                    // A valid token returns before the licence check, so the System user is given
                    // whether or not the licence is present.
                    if (Auth.IsTokenValid(tokenValue))
                        return DefaultUser();
                }
            }

            await EnsureLicencedApi();

            // Null means no user was identified, e.g. for "?token=" with an empty value, an
            // unaccepted token or a URL with no query string.
            return null;
        }

        private async Task EnsureLicencedApi()
        {
            bool hasLicence = ActivatableModulesDb.HasIndustry40Licence();
            if (!hasLicence)
                throw new Exception("No licence found. Please assign a licence in the NORLEREX App Store");
        }

        private static User DefaultUser()
        {
            return new User()
            {
                UserId = "System",
                UserName = "System",
                UserGroup = UserGroup.Expert,
                IsUserActive = true
            };
        }
    }
}
