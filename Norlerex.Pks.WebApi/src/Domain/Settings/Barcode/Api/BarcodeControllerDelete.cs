/*
 * Deletes one barcode entry over HTTP: the entry is loaded by id, audited, then removed through
 * the barcode storage service; an unknown id returns 404 and nothing is audited or deleted.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.Settings.Barcode.Storage;

namespace Norlerex.Pks.WebApi.Domain.Settings.Barcode.Api
{
    [ApiController]
    public sealed class BarcodeControllerDelete : ControllerBase
    {
        private readonly IBarcodeDbService _barcodeDbService;
        private readonly IApiAuditingService _auditCreation;

        public BarcodeControllerDelete(IBarcodeDbService barcodeDbService,
            IApiAuditingService auditCreation)
        {
            _barcodeDbService = barcodeDbService;
            _auditCreation = auditCreation;
        }

        /// <summary>
        /// The route value {barcodeId} binds to the parameter barCodeId because ASP.NET Core
        /// matches these names without regard to case.
        /// </summary>
        [HttpDelete]
        [Route("/api/v1.0/settings/barcode/{barcodeId}")]
        public IActionResult Delete(int barCodeId)
        {
            BarCodeEntry barcode = _barcodeDbService.GetById(barCodeId);
            if (barcode == null)
                return NotFound();
            // The audit runs while the entry still exists and is given the loaded object, so it
            // sees the values that are about to be removed.
            _auditCreation.AuditDelete(barcode);
            _barcodeDbService.Delete(barCodeId);
            return Ok();
        }
    }
}
