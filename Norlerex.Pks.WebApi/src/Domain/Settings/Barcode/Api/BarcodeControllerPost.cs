/*
 * Creates or updates a barcode entry from a POST. An entry without BarcodeId is audited as a
 * creation and stored. An entry with an id is first looked up, so its stored values can be
 * compared with the request in the audit.
 */
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.Settings.Barcode.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Settings.Barcode.Api;

[ApiController]
public sealed class BarcodeControllerPost : ControllerBase
    {
        private readonly IBarcodeDbService BarcodeDbService;
        private readonly IApiAuditingService AuditingService;

        public BarcodeControllerPost(IBarcodeDbService barcodeDbService, IApiAuditingService auditingService)
        {
            BarcodeDbService = barcodeDbService;
            AuditingService = auditingService;
        }

        [HttpPost]
        [Route("/api/v1.0/settings/barcode/{barcodeId?}")]
        public IActionResult Post(BarCodeEntry barCode)
        {
                if (!barCode.BarcodeId.HasValue)
                {
                    AuditingService.AuditCreate(barCode);
                    return CreateNewBarCode(barCode);
                }

                BarCodeEntry source = BarcodeDbService.GetById(barCode.BarcodeId.Value);

                // An id that matches no stored entry returns 404, and nothing is audited or
                // written.
                if (source == null)
                    return NotFound();

                AuditingService.AuditChanges(source, barCode);

                BarcodeDbService.UpdateOrCreate(barCode);

                return Ok(barCode.BarcodeId);
        }

        private IActionResult CreateNewBarCode(BarCodeEntry barCode)
        {
            BarcodeDbService.UpdateOrCreate(barCode);
            // Returns whatever BarcodeId the entry holds after UpdateOrCreate has run.
            return Ok(barCode.BarcodeId);
        }
    }
