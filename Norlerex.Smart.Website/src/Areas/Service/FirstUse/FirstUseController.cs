/*
 * Renders the static FirstUse page of the Service area under its authorization policy.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Service.FirstUse
{
    public sealed class FirstUseController : ServiceBaseController
    {
        public ActionResult Index()
        {
            return View("Index");
        }
    }
}
