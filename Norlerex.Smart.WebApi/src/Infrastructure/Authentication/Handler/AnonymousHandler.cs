/*
 * Supplies one fixed user for every request, without looking at the request at all.
 */
using Microsoft.AspNetCore.Http;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.WebApi.Infrastructure.Authentication.Handler
{
    public class AnonymousHandler : IApiAuthenticationHandler
    {
        public Task<User> GetUserFromHandlerOrNull(HttpRequest request)
        {
            return Task.FromResult(DefaultUser());
        }

        /// <summary>
        /// Returns a new active user named System in the Expert group on each call.
        /// </summary>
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
