/*
 * Declares sign-in by user id and name, and sign-out, both acting on the ASP.NET Core HttpContext
 * passed in.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Norlerex.Pks.Services.Hardware.Internal.Security
{
    public interface ISignInService
    {
        Task SignIn(string userId, string userName, HttpContext context);
        Task SignOut(HttpContext context);
    }
}
