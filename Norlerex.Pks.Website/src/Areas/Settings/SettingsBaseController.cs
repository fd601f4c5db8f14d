/*
 * Base for Settings area controllers: derived controllers share the area route and must pass the
 * SettingsPolicy check.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Settings
{
    [Area(AreaName)]
    [Authorize(Policy = "SettingsPolicy")]
    public class SettingsBaseController : Controller
    {
        public const string AreaName = "Settings";
    }
}
