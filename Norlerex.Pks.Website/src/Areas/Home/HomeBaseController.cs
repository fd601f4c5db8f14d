/*
 * Base for Home-area controllers; it routes them to the "Home" area and requires an authenticated
 * user.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Home
{
    [Area(AreaName)]
    [Authorize]
    public class HomeBaseController : Controller
    {
        public const string AreaName = "Home";
    }
}
