/*
 * Declares issuing a new string token and checking whether a given token is valid.
 */
namespace Norlerex.Pks.WebApi.Domain.Internal.WebsocketAuth.Storage
{
    public interface IWebSocketAuth
    {
        string CreateNewToken();
        bool IsTokenValid(string token);
    }
}
