/*
 * Places every controller derived from this class in the "Start" MVC area.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.PKS.Website.Areas.Start
{
    [Area(AreaName)]
    public class StartBaseController : Controller
    {
        public const string AreaName = "Start";
    }
}
