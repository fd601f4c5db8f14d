/*
 * Base controller that places derived controllers in the NorlerexStore area. Only requests that
 * satisfy the "SettingsPolicy" authorization policy reach them.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.NorlerexStore
{
    [Area(AreaName)]
    [Authorize(Policy = "SettingsPolicy")]
    public class NorlerexStoreBaseController : Controller
    {
        public const string AreaName = "NorlerexStore";
    }
}
