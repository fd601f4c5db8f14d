/*
 * Reads and replaces the stored type plate through TypePlateStorage. GET returns whatever Get
 * yields, which may be a cached or default plate. POST saves the posted plate and answers 200 with
 * an empty body.
 */
using Norlerex.Pks.Services.Hardware.Internal.TypePlates;
using Norlerex.Pks.WebApi.Domain.Internal.TypePlates.Storage;

using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Internal.TypePlates.Api
{
    [ApiController]
    [Route("/api/v1.0/internal/typeplate")]
    public class TypePlateController : ControllerBase
    {
        private readonly TypePlateStorage Storage;

        public TypePlateController(TypePlateStorage storage)
        {
            Storage = storage;
        }

        [HttpGet]
        public IActionResult Get()
        {
            var typePlate = Storage.Get();
            return Ok(typePlate);
        }

        [HttpPost]
        public IActionResult Post(TypePlate typePlate)
        {
            // Save writes the file before updating the cache, so if the write throws, GET keeps
            // returning the previous plate.
            Storage.Save(typePlate);
            return Ok();
        }
    }
}
