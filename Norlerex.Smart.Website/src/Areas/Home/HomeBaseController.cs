/*
 * Base controller that places derived controllers in the Home area and requires authorization
 * under the default policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Home
{
    [Area(AreaName)]
    [Authorize]
    public class HomeBaseController : Controller
    {
        public const string AreaName = "Home";
    }
}
