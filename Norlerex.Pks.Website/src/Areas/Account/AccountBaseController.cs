using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Account
{
  [Area(AreaName)]
  [Authorize(Policy = "SettingsPolicy")]
  public class AccountBaseController : Controller
  {
    public const string AreaName = "Account";
  }
}
