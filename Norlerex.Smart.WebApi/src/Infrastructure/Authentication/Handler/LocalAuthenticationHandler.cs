/*
 * Resolves the request's user from a Base64 user name in the Authorization header, with no
 * password. Whenever the header is missing, empty or names no known user, it falls back to a
 * built-in System user in the Expert group.
 */
using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Http;
using Norlerex.Smart.WebApi.Domain.Settings.Users.Storage;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.WebApi.Infrastructure.Authentication.Handler
{
    public class LocalAuthenticationHandler : IApiAuthenticationHandler
    {
        private readonly IUserServiceDb UserServiceDb;

        public LocalAuthenticationHandler(IUserServiceDb userServiceDb)
        {
            UserServiceDb = userServiceDb;
        }

        public virtual Task<User> GetUserFromHandlerOrNull(HttpRequest request)
        {
            // Requests without the header get the System Expert user instead of being rejected.
            if (!request.Headers.ContainsKey("Authorization"))
                return Task.FromResult(DefaultUser());

            var authHeader = AuthenticationHeaderValue.Parse(request.Headers["Authorization"]);

            if (authHeader == null || string.IsNullOrEmpty(authHeader.Parameter))
                return Task.FromResult(DefaultUser());

            var credentialBytes = Convert.FromBase64String(authHeader.Parameter);
            // The decoded text is used whole as the user name, with no colon split. A value such
            // as "admin:x" is looked up as that entire string.
            var username = Encoding.UTF8.GetString(credentialBytes);

            var user = UserServiceDb.GetByUserName(username);
            // An unknown name also falls back to the System user, so the caller never receives
            // null from this handler.
            if (user == null) return Task.FromResult(DefaultUser());

            return Task.FromResult(user);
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
