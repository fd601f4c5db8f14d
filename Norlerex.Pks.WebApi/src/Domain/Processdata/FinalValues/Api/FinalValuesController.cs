/*
 * Serves stored process-data final values over HTTP: a list with a download link, the latest
 * entry, one entry by id, a CSV export of all items, and deletion of all entries. Each action
 * hands its work straight to IFinalValuesServiceDb. The list action also reads the current network
 * settings to build an absolute link to the export action on port 8081. The export route carries
 * AllowAnonymous, so that link can be fetched without authentication.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Norlerex.Pks.Services.Hardware.ProcessData.FinalValues.Model;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Pks.WebApi.Domain.Processdata.FinalValues.Storage;
using Norlerex.Pks.WebApi.Domain.Processdata.FinalValues.Storage.Services;
using Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.Network;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Processdata.FinalValues.Api
{
    [ApiController]
    public sealed class FinalValuesController : ControllerBase
    {
        private readonly IFinalValuesServiceDb FinalValuesServiceDb;

        public FinalValuesController(IFinalValuesServiceDb finalValuesServiceDb)
        {
            this.FinalValuesServiceDb = finalValuesServiceDb;
        }

        [HttpGet]
        [Route("/api/v1.0/processdata/finalvalues")]
        public IActionResult Get()
        {
            var finalValues = FinalValuesServiceDb.GetFinalValues();

            // The service's values are copied into a new list, and this list is what the model
            // carries.
            var cleanFinalValues = new List<FinalValue>();
            cleanFinalValues.AddRange(finalValues);
            // A new CurrentNetworkSettings is created on each request, so the link uses the
            // address in effect when the call is made.
            NetworkSettingStatic currentSettings = new CurrentNetworkSettings().GetCurrentSettings();
            var model = new FinalValuesModel();
            // If the address cannot form a valid URI, the exception is swallowed and
            // AllFinalValues keeps the model's default, while the list is still returned.
            try
            {
                model.AllFinalValues =
                    new Uri("http://" + currentSettings.IpAddress + ":8081/api/v1.0/processdata/finalvaluesdownload");
            }
            catch
            {
                // skip.
            }
            model.FinalValues = cleanFinalValues;
            return Ok(model);
        }

        [HttpGet]
        [Route("/api/v1.0/processdata/GetLatest")]
        public IActionResult GetLatest()
        {
            var content = FinalValuesServiceDb.GetLatest();

            // A null or empty string from the service becomes 404 rather than an empty 200
            // response.
            if (string.IsNullOrEmpty(content))
            {
                return NotFound();
            }

            return Ok(content);
        }

        [HttpGet]
        [Route("/api/v1.0/processdata/finalvalues/{finalValuesId}")]
        public IActionResult Get(int finalValuesId)
        {
            // The id comes from the route segment and, like GetLatest, any null or empty content
            // is mapped to 404.
            var content = FinalValuesServiceDb.GetContentForId(finalValuesId);

            if (string.IsNullOrEmpty(content))
            {
                return NotFound();
            }

            return Ok(content);
        }

        [HttpGet]
        [Route("/api/v1.0/processdata/finalvaluesdownload")]
        [AllowAnonymous]
        public IActionResult DownloadAllFinalValues()
        {
            var content = FinalValuesServiceDb.GetContentForAllItems();
            // Encoding.UTF8.GetBytes adds no byte-order mark, so the file starts directly with the
            // CSV text.
            var reportBytes = Encoding.UTF8.GetBytes(content);
            var result = new FileContentResult(reportBytes, "text/csv");
            // Setting FileDownloadName makes the response an attachment named finalValues.csv.
            result.FileDownloadName = "finalValues.csv";
            return result;
        }

        [HttpDelete]
        [Route("/api/v1.0/processdata/finalvalues")]
        public IActionResult Delete()
        {
            // The response is an empty 200 whether or not any entries existed.
            FinalValuesServiceDb.Delete();
            return Ok();
        }
    }
}
