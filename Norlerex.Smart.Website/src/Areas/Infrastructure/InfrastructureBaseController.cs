/*
 * Base controller that places derived controllers in the Infrastructure area. Only requests that
 * satisfy the "SettingsPolicy" authorization policy reach them.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Infrastructure
{
    [Area(AreaName)]
    [Authorize(Policy = "SettingsPolicy")]
    public class InfrastructureBaseController : Controller
    {
        public const string AreaName = "Infrastructure";
    }
}
