/*
 * Serves the demo licence over GET and returns whatever DemoLicenceStorage.Get yields; the first
 * request, when no record is stored, creates and saves a new 32-day demo.
 */
using Norlerex.Smart.WebApi.Domain.Internal.Demo.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Internal.Demo.Api
{
    [ApiController]
    [Route("/api/v1.0/internal/demo")]
    public class DemoLicenceController : ControllerBase
    {
        private readonly IDemoLicenceStorage DemoLicenceStorage;

        public DemoLicenceController(IDemoLicenceStorage demoLicenceStorage)
        {
            DemoLicenceStorage = demoLicenceStorage;
        }

        [HttpGet]
        [Route("/api/v1.0/internal/demo")]
        public async Task<IActionResult> Get()
        {
            var item = await DemoLicenceStorage.Get();
            return Ok(item);
        }
    }
}
