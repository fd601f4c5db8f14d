/*
 * Exposes a key-value store over HTTP: it lists every entry, reads one value by key, and writes an
 * entry. Each call passes straight to the injected IKeyValueDbService, with no caching or checks
 * here.
 */
using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage.Model;
using Norlerex.Smart.WebApi.Domain.Internal.KeyValue.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Internal.KeyValue.Api;

[ApiController]
[Route("/api/v1.0/internal/keyvaluestorage")]
public sealed class KeyValueController : ControllerBase
{
    private readonly IKeyValueDbService KeyValueDbService;

    public KeyValueController(IKeyValueDbService keyValueDbService)
    {
        KeyValueDbService = keyValueDbService;
    }

    [HttpGet]
    public IActionResult Get()
    {
        List<Services.Hardware.Internal.KeyValueStorage.Model.KeyValue> keyValue = KeyValueDbService.GetAll();
        return Ok(keyValue);
    }

    [HttpGet]
    [Route("/api/v1.0/internal/keyvaluestorage/{key}")]
    public IActionResult GetByKey(string key)
    {
        var keyValue = KeyValueDbService.GetByKey(key);
        // A missing key yields 404. A found entry returns only its Value, not the whole object as
        // the list endpoint does.
        if (keyValue is null) return NotFound();

        return Ok(keyValue.Value);
    }

    [HttpPost]
    public IActionResult Post(Services.Hardware.Internal.KeyValueStorage.Model.KeyValue keyValue)
    {
        KeyValueDbService.Update(keyValue);
        return Ok();
    }
}
