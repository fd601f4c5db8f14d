/*
 * Renders the static Manual page of the Service area under its authorization policy.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Service.Manual
{
    public sealed class ManualController : ServiceBaseController
    {
        public IActionResult Index()
        {
            return View("Index");
        }
    }
}
