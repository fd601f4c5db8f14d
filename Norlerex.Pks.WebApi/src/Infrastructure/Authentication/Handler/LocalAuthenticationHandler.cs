/*
 * Resolves the caller by name from the local user store and falls back to a built-in Expert user
 * named "System". The Authorization header parameter is Base64-decoded, and the whole decoded text
 * is looked up with IUserServiceDb.GetByUserName. No password is read and no licence is checked.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Users.Storage;
using Microsoft.AspNetCore.Http;
using System;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.Authentication.Handler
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
            // A missing header, an empty parameter and an unknown user name all yield the System
            // user, so this method never returns null.
            if (!request.Headers.ContainsKey("Authorization"))
                return Task.FromResult(DefaultUser());

            AuthenticationHeaderValue authHeader = AuthenticationHeaderValue.Parse(request.Headers["Authorization"]);

            if (authHeader == null || string.IsNullOrEmpty(authHeader.Parameter))
                return Task.FromResult(DefaultUser());

            byte[] credentialBytes = Convert.FromBase64String(authHeader.Parameter);
            // There is no "user:password" split here: decoded text "op:x" is looked up as the user
            // name "op:x".
            string username = Encoding.UTF8.GetString(credentialBytes);
            User user = UserServiceDb.GetByUserName(username);
            if (user == null)
                return Task.FromResult(DefaultUser());

            return Task.FromResult(user);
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
