using System.Security.Claims;
using Norlerex.Smart.Services.Hardware.Internal.Security;
using Norlerex.Smart.Services.Hardware.Settings.Users;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Smart.Website.Areas.Account.Login;

/// <summary>
/// Writes the login cookie: name, user id and the user's group as role, read from the WebApi.
/// </summary>
public sealed class SignInService : ISignInService
{
    private readonly IUserService UserService;

    public SignInService(IUserService userService) => UserService = userService;

    public async Task SignIn(string userId, string userName, HttpContext context)
    {
        // The user name must be in the principal before the user is read, because the WebApi
        // request is authenticated with it.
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
