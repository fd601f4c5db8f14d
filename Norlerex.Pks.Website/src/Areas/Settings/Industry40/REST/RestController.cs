/*
 * Serves the REST settings page. Before rendering, it has the IP in the public API Swagger file
 * replaced.
 */
using System;
using Norlerex.Pks.Website.Areas.Settings.Industry40.Infrastructure;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Settings.Industry40.REST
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
                // Any exception from the replacement is ignored, so the view is rendered even if
                // the file could not be updated.
                SwaggerIpReplacer.ReplaceDummyIpWithRealIp("Swagger/PublicApi.yaml");
            }
            catch (Exception)
            {
            }

            return View("Index");
        }
    }
}
