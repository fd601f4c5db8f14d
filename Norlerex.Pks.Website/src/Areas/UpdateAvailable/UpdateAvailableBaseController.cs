/*
 * UpdateAvailable area base; it adds no authorization requirement of its own.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.UpdateAvailable
{
    [Area(AreaName)]
    public class UpdateAvailableBaseController : Controller
    {
        public const string AreaName = "UpdateAvailable";
    }
}
