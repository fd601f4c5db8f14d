/*
 * Authenticates every request as the same built-in user. GetUserFromHandlerOrNull ignores the
 * request and returns a new active User with id and name "System" in the Expert group, so it never
 * returns null.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.Authentication.Handler
{
    public class AnonymousHandler : IApiAuthenticationHandler
    {
        public Task<User> GetUserFromHandlerOrNull(HttpRequest request)
        {
            return Task.FromResult(DefaultUser());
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
