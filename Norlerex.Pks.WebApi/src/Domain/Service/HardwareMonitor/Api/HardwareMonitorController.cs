/*
 * Serves the hardware monitor view over GET. It returns with status 200 whatever section list
 * HardwareMonitorCollection builds for the current operating mode, and that list can be empty.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Service.HardwareMonitor.Model;
using Norlerex.Pks.WebApi.Domain.Service.HardwareMonitor.Logic;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Service.HardwareMonitor.Api
{
    [ApiController]
    [Route("/api/v1.0/service/hardwaremonitor")]
    public sealed class HardwareMonitorController : ControllerBase
    {
        private readonly HardwareMonitorCollection HardwareMonitorCollection;
        
        public HardwareMonitorController(HardwareMonitorCollection hardwareMonitorCollection)
        {
           HardwareMonitorCollection = hardwareMonitorCollection;
        }

        [HttpGet]
        public async Task<IActionResult> Get()
        {
            // The list is awaited but built synchronously; an empty list still returns 200.
            List<HardwareMonitorSection> model = await HardwareMonitorCollection.GetAllItems();
            return Ok(model);
        }
    }
}
