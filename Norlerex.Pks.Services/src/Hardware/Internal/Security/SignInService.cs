using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.Users;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Pks.Services.Hardware.Internal.Security
{
    /// <summary>
    /// Writes the login cookie: name, user id and the user's group as role, read from the WebApi.
    /// </summary>
    public sealed class SignInService : ISignInService
    {
        private readonly IUserService UserService;

        public SignInService(IUserService userService) => UserService = userService;

        public async Task SignIn(string userId, string userName, HttpContext context)
        {
            // The WebApi request that reads the user is authenticated with the user name, so it
            // must be in the principal first.
            context.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, userName) }, "cookie"));
            var user = await UserService.GetUser(userId);
            var claims = new List<Claim>
            {
                new Claim(ClaimTypes.Name, userName),
                new Claim(ClaimTypes.NameIdentifier, userId),
                new Claim(ClaimTypes.Role, user.UserGroup.ToString())
            };
            await context.SignInAsync("NorlerexSecurityScheme", new ClaimsPrincipal(new ClaimsIdentity(claims, "cookie")));
        }

        public Task SignOut(HttpContext context) => context.SignOutAsync("NorlerexSecurityScheme");
    }
}
