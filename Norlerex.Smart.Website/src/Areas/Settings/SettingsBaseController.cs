/*
 * Base class for Settings controllers: it places them in the Settings area and requires the
 * SettingsPolicy authorization policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Settings;

[Area(AreaName)]
[Authorize(Policy = "SettingsPolicy")]
public class SettingsBaseController : Controller
{
    public const string AreaName = "Settings";
}
