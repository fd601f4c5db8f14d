/*
 * Accepts an output id in the request body and toggles that output, answering with the id.
 */
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Internal.HardwareMonitor.Logic;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Internal.HardwareMonitor.Api;

[ApiController]
[Route("/api/v1.0/internal/hardwaremonitor")]
public sealed class InternalHardwareMonitorController : ControllerBase
{
    private readonly InternalHardwareMonitorCollection HardwareMonitorCollection;

    public InternalHardwareMonitorController(InternalHardwareMonitorCollection hardwareMonitorCollection)
    {
        HardwareMonitorCollection = hardwareMonitorCollection;
    }

    [HttpPost]
    public async Task<IActionResult> ToggleOutput([FromBody] int id)
    {
        // Any exception from the toggle, whatever its cause, is answered with 404 Not Found.
        try
        {
            await HardwareMonitorCollection.ToggleOutput(id);
            return Ok(id);
        }
        catch
        {
            return NotFound();
        }
    }
}
