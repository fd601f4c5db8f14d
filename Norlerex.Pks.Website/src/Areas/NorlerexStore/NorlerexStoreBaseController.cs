/*
 * Base for store-area controllers. It places them in the "NorlerexStore" area and admits only
 * users who meet the "SettingsPolicy" authorization policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.NorlerexStore
{
    [Area(AreaName)]
    [Authorize(Policy = "SettingsPolicy")]
    public class NorlerexStoreBaseController : Controller
    {
        public const string AreaName = "NorlerexStore";
    }
}
