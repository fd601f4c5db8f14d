/*
 * Contract to sign a user in or out on a given ASP.NET Core HttpContext.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Smart.Services.Hardware.Internal.Security;

public interface ISignInService
{
    Task SignIn(string userId, string userName, HttpContext context);
    Task SignOut(HttpContext context);
}
