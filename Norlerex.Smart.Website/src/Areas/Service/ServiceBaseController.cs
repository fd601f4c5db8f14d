/*
 * Sets the Service area for derived controllers and requires the SettingsPolicy authorization
 * policy for them.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Service
{
    [Area("Service")]
    [Authorize(Policy = "SettingsPolicy")]
    public class ServiceBaseController : Controller
    {
        public const string AreaName = "Service";
    }
}
