/*
 * Serves the static first-use page of the service area without any data.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Service.FirstUse
{
    public sealed class FirstUseController : ServiceBaseController
    {
        public ActionResult Index()
        {
            return View("Index");
        }
    }
}
