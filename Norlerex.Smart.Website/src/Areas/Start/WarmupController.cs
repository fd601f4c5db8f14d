using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Start;

/// <summary>
/// Anonymous access lets the warmup probe check startup without signing in.
/// </summary>
[AllowAnonymous]
public class WarmupController : StartBaseController
{
    // For the warmup container it returns HTTP 200
    // this is needed so the warmup can check the system startup
    [HttpGet("/warmup")]
    public string Index() => "OK";
}
