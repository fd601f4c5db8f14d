/*
 * Contract with one call that creates a new token as a string.
 */
using System.Threading.Tasks;

namespace Norlerex.Smart.Services.Hardware.Internal.WebsocketAuth;

public interface IWebsocketAuthService
{
    Task<string> CreateANewToken();
}
