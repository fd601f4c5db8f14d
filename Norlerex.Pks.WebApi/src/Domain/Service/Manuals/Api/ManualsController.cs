/*
 * Exposes the list of manuals over GET. It returns, with status 200, the ManualCollection that
 * IManualService builds, which holds the manuals together with the languages on offer.
 */
using Norlerex.Pks.WebApi.Domain.Service.Manuals.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Service.Manuals.Api
{
    [ApiController]
    [Route("/api/v1.0/service/manuals")]
    public sealed class ManualsController : ControllerBase
    {
        private readonly IManualService ManualService;

        public ManualsController(IManualService manualService)
        {
            ManualService = manualService;
        }

        [HttpGet]
        public IActionResult Get()
        {
            var model = ManualService.GetManualCollection();
            return Ok(model);
        }
    }
}
