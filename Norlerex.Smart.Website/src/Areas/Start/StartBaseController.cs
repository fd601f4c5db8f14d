using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Start;

/// <summary>
/// Routes every derived controller into the Start area.
/// </summary>
[Area(AreaName)]
public class StartBaseController : Controller
{
    public const string AreaName = "Start";
}
