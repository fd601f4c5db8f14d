/*
 * Serves barcode entries over HTTP GET: without an id it returns every entry, and with an id it
 * returns that entry or 404. Both paths read through the storage service, which attaches each
 * entry's recipes.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Barcode.Storage;

namespace Norlerex.Pks.WebApi.Domain.Settings.Barcode.Api
{
    [ApiController]
    public class BarcodeControllerGet : ControllerBase
    {
        private readonly IBarcodeDbService _barcodeService;

        public BarcodeControllerGet(IBarcodeDbService barcodeService)
        {
            _barcodeService = barcodeService;
        }

        [HttpGet]
        [Route("/api/v1.0/settings/barcode/{barcodeid?}")]
        public IActionResult Get(int? barcodeId)
        {
            if (barcodeId == null)
            {
                return GetAll();
            }

            return GetSingleBarcode(barcodeId.Value);
        }

        /// <summary>
        /// Only a null lookup result becomes 404; any entry found is returned with its recipes
        /// already attached.
        /// </summary>
        private IActionResult GetSingleBarcode(int barcodeId)
        {
            var barcode = _barcodeService.GetById(barcodeId);
            if (barcode == null)
                return NotFound();

            return Ok(barcode);
        }

        private IActionResult GetAll()
        {
            var entities = _barcodeService.GetAll();

            return Ok(entities);
        }
    }
}
