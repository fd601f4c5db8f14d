/*
 * Declares checking user credentials and returning a UserAuthenticationResult asynchronously.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Internal.Security.Model;

namespace Norlerex.Pks.Services.Hardware.Internal.Security
{
    public interface IAuthenticationService
    {
        Task<UserAuthenticationResult> Authenticate(UserCredentails userCredentails);
    }
}
