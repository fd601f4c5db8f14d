/*
 * Creates WebSocket access tokens and reports whether a given token is valid.
 */
namespace Norlerex.Smart.WebApi.Domain.Internal.WebsocketAuth.Storage;

public interface IWebSocketAuth
{
    string CreateNewToken();

    bool IsTokenValid(string token);
}
