/*
 * Declares creating a token, returned as a string, with no input.
 */
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.Internal.WebsocketAuth
{
    public interface IWebsocketAuthService
    {
        Task<string> CreateANewToken();
    }
}
