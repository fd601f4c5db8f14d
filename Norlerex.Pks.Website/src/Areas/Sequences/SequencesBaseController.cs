using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Sequences
{
    /// <summary>
    /// All Sequences area controllers share this area and require the "SettingsPolicy" authorization
    /// policy.
    /// </summary>
    [Area(AreaName)]
    [Authorize(Policy = "SettingsPolicy")]
    public class SequencesBaseController : Controller
    {
        public const string AreaName = "Sequences";
    }
}
