/*
 * Puts derived controllers in the Procedure area and requires the SettingsPolicy authorization
 * policy for them.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Procedure
{
    [Area("Procedure")]
    [Authorize(Policy = "SettingsPolicy")]
    public class ProcedureBaseController : Controller
    {
        public const string AreaName = "Procedure";
    }
}
