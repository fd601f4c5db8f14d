/*
 * Answers anonymous GET requests at /warmup with the plain text "OK".
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.PKS.Website.Areas.Start
{
    [AllowAnonymous]
    public class WarmupController : StartBaseController
    {
        [HttpGet("/warmup")]
        public string Index() { return "OK"; }
    }
}
