/*
 * Puts derived controllers in the SystemOverview area and guards them with the same SettingsPolicy
 * as the Settings area.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.SystemOverview
{
    [Area(AreaName)]
    [Authorize(Policy = "SettingsPolicy")]
    public class SystemOverviewBaseController : Controller
    {
        public const string AreaName = "SystemOverview";
    }
}
