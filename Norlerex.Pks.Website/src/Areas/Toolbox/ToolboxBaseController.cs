/*
 * Toolbox area base: derived controllers require an authenticated user but no named policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Toolbox
{
    [Area(AreaName)]
    [Authorize]
    public class ToolboxBaseController : Controller
    {
        public const string AreaName = "Toolbox";
    }
}
