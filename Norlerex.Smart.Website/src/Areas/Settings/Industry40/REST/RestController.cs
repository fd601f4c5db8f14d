/*
 * Before rendering the REST page, points the public API description file at this device's address;
 * any failure in that rewrite is ignored and the page still renders.
 */
using Norlerex.Smart.Website.Areas.Settings.Industry40.Infrastructure;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Settings.Industry40.REST
{
    public class RestController : SettingsBaseController
    {
        private readonly SwaggerIpReplacer SwaggerIpReplacer;

        public RestController(SwaggerIpReplacer swaggerIpReplacer)
        {
            SwaggerIpReplacer = swaggerIpReplacer;
        }

        public IActionResult Index()
        {
            try
            {
                // Replace IP of Swagger
                SwaggerIpReplacer.ReplaceDummyIpWithRealIp("Swagger/PublicApi.yaml");
            }
            catch (Exception) { }

            return View("Index");
        }
    }
}
