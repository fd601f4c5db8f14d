/*
 * Base controller that places derived controllers in the Error area and requires authorization
 * under the default policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Error
{
    [Area(AreaName)]
    [Authorize]
    public class ErrorBaseController : Controller
    {
        public const string AreaName = "Error";
    }
}
