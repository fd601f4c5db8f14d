/*
 * Contract that takes user credentials as one object and returns the authentication outcome as a
 * result object.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Internal.Security.Model;

namespace Norlerex.Smart.Services.Hardware.Internal.Security;

public interface IAuthenticationService
{
    Task<UserAuthenticationResult> Authenticate(UserCredentails userCredentails);
}
