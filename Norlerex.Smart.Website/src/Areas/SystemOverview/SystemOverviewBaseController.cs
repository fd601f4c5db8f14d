/*
 * Base class for SystemOverview controllers: it places them in that area and requires the
 * SettingsPolicy authorization policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.SystemOverview;

[Area(AreaName)]
[Authorize(Policy = "SettingsPolicy")]
public class SystemOverviewBaseController : Controller
{
    public const string AreaName = "SystemOverview";
}
