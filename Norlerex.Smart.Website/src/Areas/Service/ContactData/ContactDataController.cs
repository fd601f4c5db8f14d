/*
 * Renders the static ContactData page of the Service area under its authorization policy.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Service.ContactData
{
    public sealed class ContactDataController : ServiceBaseController
    {
        public IActionResult Index()
        {
            return View("Index");
        }
    }
}
