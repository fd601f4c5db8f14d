/*
 * Reads and writes fieldbus settings through IFieldbusSettingGateway. POST is a read-modify-write:
 * it reads the module's current setting, applies the posted model to it with MapProperties, and
 * writes the result back. Any exception in either action returns 404, and the exception itself is
 * discarded.
 */
using System.Threading.Tasks;
using Norlerex.Core.Base.Utilitites.Extensions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Gateway;

namespace Norlerex.Pks.WebApi.Domain.Settings.Fieldbus.Api
{
    [ApiController]
    [Route("/api/v1.0/settings/fieldbus")]
    public class FieldbusSettingController : ControllerBase
    {
        private readonly IFieldbusSettingGateway _fieldbusSettingGateway;

        public FieldbusSettingController(
            IFieldbusSettingGateway fieldbusSettingGateway)
        {
            _fieldbusSettingGateway = fieldbusSettingGateway;
        }

        [HttpGet]
        public async Task<IActionResult> Get()
        {
            try
            {
                FieldbusSettingDto fieldbusSettingPayloadModel = await _fieldbusSettingGateway.ReadFieldbusSetting();

                return Ok(fieldbusSettingPayloadModel);
            }
            catch 
            {
                return NotFound();
            }
        }

        [HttpPost]
        public async Task<IActionResult> Post(FieldbusSettingDto viewModel)
        {
            try
            {
                // Starting from the module's own setting gives MapProperties a complete object to
                // update before the write.
                FieldbusSettingDto fromFieldbusModule = await _fieldbusSettingGateway.ReadFieldbusSetting();
                fromFieldbusModule.MapProperties(viewModel);
                await _fieldbusSettingGateway.WriteFieldbusSetting(fromFieldbusModule);
                return Ok();
            }
            catch
            {
                return NotFound();
            }
        }
    }
}
