/*
 * Base class placing update notice controllers in the UpdateAvailable area.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.UpdateAvailable;

[Area(AreaName)]
public class UpdateAvailableBaseController : Controller
{
    public const string AreaName = "UpdateAvailable";
}
