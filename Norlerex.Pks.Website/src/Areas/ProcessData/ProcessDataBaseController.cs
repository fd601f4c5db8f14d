/*
 * Routes the process-data controllers into the ProcessData area and requires the SettingsPolicy
 * authorization policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.ProcessData
{
    [Area(AreaName)]
    [Authorize(Policy = "SettingsPolicy")]
    public class ProcessDataBaseController : Controller
    {
        public const string AreaName = "ProcessData";
    }
}
