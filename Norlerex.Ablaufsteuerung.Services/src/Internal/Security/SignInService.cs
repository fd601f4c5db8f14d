/*
 * Signs a user in by building a claims principal from stored user data and passing it to ASP.NET
 * Core authentication under the "NorlerexSecurityScheme" scheme. SignIn first adds an identity
 * that holds only the id to the current request's user. Login then looks the user up and signs in
 * with name, role and id claims.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Users;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Security
{
    /// <summary>
    /// Sign the user in and out.
    /// </summary>
    public sealed class SignInService : ISignInService
    {
        private readonly IUserService UserService;

        public SignInService(IUserService userService)
        {
            UserService = userService;
        }

        public async Task SignIn(string userId, HttpContext context)
        {
            var claims = new List<Claim> { new Claim(ClaimTypes.NameIdentifier, userId) };

            var userIdentity = new ClaimsIdentity(claims, "cookie");
            // This makes the id visible for the rest of the current request. The null-conditional
            // skips the step when there is no User. The sign-in that later requests see is written
            // by Login.
            context.User?.AddIdentities(new[] { userIdentity });

            await Login(userId, context);
        }

        private async Task Login(string userId, HttpContext context)
        {
            var user = await UserService.GetUser(userId);

            var claims = new List<Claim>
            {
                new Claim(ClaimTypes.Name, user.UserName)
            };

            // The role claim is the text name of the user group enum value, so role checks must
            // compare against that text.
            claims.Add(new Claim(ClaimTypes.Role, user.UserGroup.ToString()));

            claims.Add(new Claim(ClaimTypes.NameIdentifier, user.UserId));

            var userIdentity = new ClaimsIdentity(claims, "cookie");

            var userPrincipal = new ClaimsPrincipal(userIdentity);

            await context.SignInAsync("NorlerexSecurityScheme", userPrincipal);
        }

        public async Task SignOut(HttpContext context)
        {
            // No scheme is given, so this signs out of the default scheme; it has to match
            // "NorlerexSecurityScheme" to clear the cookie that SignIn wrote.
            await context.SignOutAsync();
        }
    }
}
