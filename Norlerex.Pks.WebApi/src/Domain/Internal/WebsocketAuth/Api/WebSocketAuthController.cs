/*
 * Serves a GET endpoint that asks IWebSocketAuth for a fresh token and returns it as the body.
 * With the WebSocketAuth implementation, that token passes IsTokenValid until twenty newer tokens
 * have been issued.
 */
using Norlerex.Pks.WebApi.Domain.Internal.WebsocketAuth.Storage;

using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Internal.WebsocketAuth.Api
{
    /// <summary>
    /// Generates tokens responsible for accepting websockets
    /// </summary>
    [ApiController]
    public sealed class WebSocketAuthController : ControllerBase
    {
        private readonly IWebSocketAuth WebSocketAuth;

        public WebSocketAuthController(IWebSocketAuth webSocketAuth)
        {
            WebSocketAuth = webSocketAuth;
        }

        [HttpGet]
        [Route("/api/v1.0/internal/websocketauth/generate")]
        public IActionResult GenerateToken()
        {
            var token = WebSocketAuth.CreateNewToken();

            return Ok(token);
        }
    }
}
