/*
 * Groups derived controllers under the Infrastructure area and requires callers to satisfy the
 * SettingsPolicy authorization policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Infrastructure
{
    [Area(AreaName)]
    [Authorize(Policy = "SettingsPolicy")]
    public class InfrastructureBaseController : Controller
    {
        public const string AreaName = "Infrastructure";
    }
}
