/*
 * Internal endpoints for software updates. GET reports a SoftwareUpdate with IsUpdating fixed at
 * false. POST takes the path of an uploaded archive, checks it with SoftwareUpdateZipValidation
 * and starts the licence update period. It then returns at once while a background task extracts
 * the archive and starts the updater. The validate route accepts a SoftwareUpdate and answers 200
 * with an empty body.
 */
using System.Threading.Tasks;

using Norlerex.Pks.Services.Hardware.Settings.Update.Model;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Internal.Update.Api
{
    [ApiController]
    [Route("/api/v1.0/internal/softwareupdate")]
    public sealed class UpdateController : ControllerBase
    {
        private readonly SoftwareUpdateExtractor Extractor;

        private readonly SoftwareUpdateStarter Starter;

        private readonly IActivatableModulesDb ActivatableModulesDb;

        private const bool IsUpdatetingIsAlwaysFalseAsOtherwiseTheApiIsDead = false;

        public UpdateController(
            SoftwareUpdateExtractor extractor,
            SoftwareUpdateStarter starter,
            IActivatableModulesDb activatableModulesDb)
        {
            Starter = starter;
            ActivatableModulesDb = activatableModulesDb;
            Extractor = extractor;
        }

        [HttpGet]
        [Route("/api/v1.0/internal/softwareupdate")]
        public IActionResult Update()
        {
            var softwareUpdate = new SoftwareUpdate()
                                     {
                                         IsUpdating =
                                             false // Soft blocker until we don't know how to poll that status by API
                                     };

            return Ok(softwareUpdate);
        }

        [HttpPost]
        [Route("/api/v1.0/internal/softwareupdate")]
        public IActionResult UpdatePost(SoftwareUpdate softwareUpdate)
        {
            var zipValidation = new SoftwareUpdateZipValidation(softwareUpdate.FileName);
            // A failed check answers 204 rather than an error status, and in that case neither the
            // licence period nor the extraction starts.
            if (!zipValidation.IsValidZipFile()) return StatusCode(StatusCodes.Status204NoContent);

            // This runs synchronously before the background work, so it has taken place by the
            // time the 200 is sent.
            ActivatableModulesDb.StartUpdateLicencePeriod();

            // The task is not awaited, so exceptions from extraction or start-up never reach the
            // HTTP caller.
            Task.Run(() =>
                     {
                         // Load the page first and close then the API
                         System.Threading.Thread.Sleep(2000);

                         Extractor.ExtractUpdateFile(softwareUpdate.FileName);

                         // Start runs only after extraction has returned, because it needs the
                         // updater executable that extraction places under
                         // software-update/updater/.
                         Starter.Start();
                     });

            return Ok();
        }

        [HttpPost]
        [Route("/api/v1.0/internal/softwareupdate/validate")]
        public IActionResult Validate(SoftwareUpdate softwareUpdate)
        {
            return Ok();
        }
    }
}
