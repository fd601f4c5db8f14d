/*
 * Request kinds, plain or websocket, that interface methods are tagged with.
 */
namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes
{
    public enum ApiMethod
    {
        Get,
        Post,
        WebsocketGet,
        WebsocketPost,
        Delete
    }
}
