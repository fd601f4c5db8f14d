/*
 * Before rendering the WEB page, points the websocket API description file at this device's
 * address; any failure in that rewrite is ignored and the page still renders.
 */
using Norlerex.Smart.Website.Areas.Settings.Industry40.Infrastructure;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Settings.Industry40.WEB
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
                // Replace IP of Swagger
                SwaggerIpReplacer.ReplaceDummyIpWithRealIp("Swagger/WebsocketApi.yaml");
            }
            catch (Exception) { }

            return View("Index");
        }
    }
}
