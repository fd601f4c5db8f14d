using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Internal.Security;
using Norlerex.Pks.Services.Hardware.Internal.Security.Model;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Pks.Website.Areas.Account.Login
{
  public class AuthenticationAndSignIn
  {
    private readonly IAuthenticationService AuthentificationService;
    private readonly ISignInService SignInService;

    public AuthenticationAndSignIn(IAuthenticationService authentificationService, ISignInService signInService)
    {
      AuthentificationService = authentificationService;
      SignInService = signInService;
    }

    public virtual async Task AuthenticationAndSignInUser(string userName, string password, HttpContext httpContext)
    {
      UserAuthenticationResult authenticationResult = await AuthentificationService.Authenticate(new UserCredentails(userName, password));
      await SignInOnWebsite(authenticationResult.UserId, userName, httpContext);
    }

    private async Task SignInOnWebsite(string userId, string userName, HttpContext httpContext)
    {
      await SignInService.SignIn(userId, userName, httpContext);
    }
  }
}
