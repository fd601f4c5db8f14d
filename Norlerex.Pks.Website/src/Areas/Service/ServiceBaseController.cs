/*
 * Base controller that puts every derived controller in the Service area and requires the
 * SettingsPolicy authorization policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Service
{
    [Area(AreaName)]
    [Authorize(Policy = "SettingsPolicy")]
    public class ServiceBaseController : Controller
    {
        public const string AreaName = "Service";
    }
}
