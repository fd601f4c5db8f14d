/*
 * Serves the web settings page. Before rendering, it has the IP in the WebSocket API Swagger file
 * replaced.
 */
using System;
using Norlerex.Pks.Website.Areas.Settings.Industry40.Infrastructure;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Settings.Industry40.WEB
{
    public class WebController : SettingsBaseController
    {
        private readonly SwaggerIpReplacer SwaggerIpReplacer;

        public WebController(SwaggerIpReplacer swaggerIpReplacer)
        {
            SwaggerIpReplacer = swaggerIpReplacer;
        }

        public IActionResult Index()
        {
            try
            {
                // Any exception here is ignored, so the view always renders whether or not the
                // replacement succeeded.
                SwaggerIpReplacer.ReplaceDummyIpWithRealIp("Swagger/WebsocketApi.yaml");
            }
            catch (Exception)
            {
            }

            return View("Index");
        }
    }
}
