/*
 * Serves the sequence settings over HTTP. GET returns the cached settings object. POST audits the
 * submitted SequenceSetting against that object, copies the values across with MapProperties and
 * awaits SaveSequenceSetting, which also notifies StartPartSelectMode.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Services;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;

namespace Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Api
{
    [ApiController]
    [Route("/api/v1.0/settings/sequences")]
    public sealed class SequenceSettingsController : ControllerBase
    {
        private readonly ISequenceSettingsServiceDb SequenceSettingsServiceDb;
        private readonly IApiAuditingService AuditingService;

        public SequenceSettingsController(ISequenceSettingsServiceDb sequenceSettingsServiceDb, IApiAuditingService auditingService)
        {
            SequenceSettingsServiceDb = sequenceSettingsServiceDb;
            AuditingService = auditingService;
        }

        [HttpGet]
        public IActionResult Get()
        {
            var sequenceSetting = SequenceSettingsServiceDb.GetSequenceSetting();
            return Ok(sequenceSetting);
        }

        [HttpPost]
        public async Task<IActionResult> Post(SequenceSetting viewModel)
        {
            // Any exception from fetching, auditing, mapping or saving becomes a 400 response
            // whose ErrorFailedDescription carries only the exception message.
            try
            {
                var database = SequenceSettingsServiceDb.GetSequenceSetting();

                // Auditing runs before mapping because database is the cached settings object
                // itself, and mapping overwrites the values that the audit compares against.
                AuditingService.AuditChanges(database, viewModel);

                database.MapProperties(viewModel);

                await SequenceSettingsServiceDb.SaveSequenceSetting(database);

                return Ok();
            }

            catch (Exception ex)
            {
                return BadRequest(new ErrorFailedDescription(ex.Message));
            }
        }
    }
}
