/*
 * Answers GET requests only, rendering the static PlcIntegration page of the Service area under
 * its authorization policy.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Service.PlcIntegration
{
    public class PlcIntegrationController : ServiceBaseController
    {
        [HttpGet]
        public IActionResult Index()
        {
            return View("Index");
        }
    }
}
