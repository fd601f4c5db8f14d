/*
 * Serves the sequence HTTP endpoints under /api/v1.0: list, read, copy, create or update, and
 * delete sequences, fetch and append sequence images, and report the last detected position.
 * Storage goes through the injected sequence database service and the image service. Each write
 * action calls the auditing service before the matching database write or delete. Copy,
 * CreateOrUpdate and Delete turn any exception into a 400 response carrying the exception message;
 * the other actions catch nothing.
 */
using System;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.Domain.Sequences.Storage;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection;
using Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.Network;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using System.Linq;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Services;
using Norlerex.Pks.WebApi.Domain.SequencesDbImages;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Api
{
    [ApiController]
    public sealed class SequenceController : ControllerBase
    {
        /// <summary>
        /// Injected collaborators, assigned once in the constructor and never replaced afterwards.
        /// </summary>
        private readonly ISequenceDbService SequenceDbService;
        private readonly IPositionDetection PositionDetection;
        private readonly ISequenceSettingsServiceDb SequenceSettingsService;
        private readonly IApiAuditingService AuditingService;
        private readonly ISequenceImagesService SequenceImagesService;


        public SequenceController(ISequenceDbService sequenceDbService,
                                  IPositionDetection positionDetection,
                                  ISequenceSettingsServiceDb sequenceSettingsService,
                                  IApiAuditingService auditingService,
                                  ISequenceImagesService sequenceImagesService)
        {
            this.SequenceDbService = sequenceDbService;
            this.PositionDetection = positionDetection;
            this.SequenceSettingsService = sequenceSettingsService;
            this.AuditingService = auditingService;
            this.SequenceImagesService = sequenceImagesService;
        }

        [HttpGet]
        [Route("/api/v1.0/sequences")]
        public IActionResult Index()
        {
            var sequences = this.SequenceDbService.GetAll();
            return Ok(sequences);
        }

        [HttpGet]
        [Route("/api/v1.0/sequences/{sequenceId}")]
        public IActionResult Get(int sequenceId)
        {
            // A missing sequence returns 404 before the image service or the network settings are
            // queried.
            var model = this.SequenceDbService.Get(sequenceId);
            if (model == null)
                return NotFound();
            var count = this.SequenceImagesService.GetImageCount(sequenceId);
            // Network settings are read from a new instance on every request, so the response
            // reflects the settings at call time.
            var currentSettings = new CurrentNetworkSettings().GetCurrentSettings();
            // The response is a clone built from the stored sequence, the current network settings
            // and the stored image count.
            var viewModel = model.CloneWithOptionalImages(currentSettings, count);
            return Ok(viewModel);
        }

        [HttpGet]
        [Route("/api/v1.0/sequences/GetImage/{sequenceId}/{indexOfImage}")]
        public IActionResult GetImage(int sequenceId, int indexOfImage)
        {
            var sequenceImage = this.SequenceImagesService.GetImage(sequenceId, indexOfImage);
            if (sequenceImage == null)
                return NotFound();
            return Ok(sequenceImage);
        }
        
        [HttpGet]
        [Route("/api/v1.0/sequences/GetImageForDisplayText/{sequenceId}/{indexOfStep}")]
        public IActionResult GetImageForDisplayText(int sequenceId, int indexOfStep)
        {
            var model = this.SequenceDbService.Get(sequenceId);
            if (model == null)
                return NotFound();
            // Takes the step at position indexOfStep in the step list and treats it as a
            // show-message step to reach the image of its displayed message.
            var displayedText = model.SequenceSteps[indexOfStep];
            var imageDisplayStep = (SequenceShowMessage)displayedText;
            return Ok(imageDisplayStep.DisplayedMessage.Image);
        }

        [HttpPost]
        [Route("/api/v1.0/sequences/copy/{sequenceId?}")]
        public IActionResult Copy(int sequenceId)
        {
            try
            {
                // The route parameter is optional, and an omitted id binds as 0.
                var model = this.SequenceDbService.Get(sequenceId);
                // Clearing the identifier makes the following UpdateOrCreate store the model as a
                // new sequence, matching CreateOrUpdate, where a null identifier marks a create.
                model.SequenceIdentifier = null;
                this.AuditingService.AuditCreate(model);
                this.SequenceDbService.UpdateOrCreate(model, false);
                // The identifier is read back from the same model instance after the write, so a
                // null here means no new sequence id was set.
                if (model.SequenceIdentifier == null)
                    return NotFound();
                // Images are copied from the source id to the new id only after the new sequence
                // exists.
                this.SequenceImagesService.CopyImages(sequenceId, model.SequenceIdentifier.Value);
                return Ok(model.SequenceIdentifier);
            }
            catch (Exception e)
            {
                return BadRequest(new ErrorFailedDescription(e.Message));
            }
        }

        [HttpPost]
        [Route("/api/v1.0/sequences/appendImage/")]
        public IActionResult AppendImage(SequenceImageInsert model)
        {
            // Forwards the three fields of the insert model unchanged and returns an empty 200.
            this.SequenceImagesService.InsertNewImage(model.SequenceId, model.Image, model.Index);
            return Ok();
        }

        [HttpPost]
        [Route("/api/v1.0/sequences")]
        public IActionResult CreateOrUpdate(Sequence viewModel)
        {
            try
            {
                // A null identifier marks a new sequence and is audited as a create. Otherwise the
                // stored reduced form is loaded, so the audit can compare old and new values
                // before the write.
                if (viewModel.SequenceIdentifier == null)
                {
                    this.AuditingService.AuditCreate(viewModel);
                }
                else
                {
                    var oldModel = this.SequenceDbService.GetReduced(viewModel.SequenceIdentifier.Value);
                    this.AuditingService.AuditChanges(oldModel, viewModel);
                }
                this.SequenceDbService.UpdateOrCreate(viewModel, false);
                // For a create, the returned identifier is read from the model after
                // UpdateOrCreate, as in Copy.
                return Ok(viewModel.SequenceIdentifier);
            }
            catch (Exception e)
            {
                return BadRequest(new ErrorFailedDescription(e.Message));
            }
        }

        /// <summary>
        ///     Delete the Model from Database
        /// </summary>
        /// <param name="sequenceId"></param>
        /// <returns></returns>
        [HttpDelete]
        [Route("/api/v1.0/sequences/{sequenceId?}")]
        public IActionResult Delete(int sequenceId)
        {
            try
            {
                // Settings are loaded before the null check, so an exception while reading them
                // yields 400 even for an unknown id.
                var model = this.SequenceDbService.Get(sequenceId);
                var settings = this.SequenceSettingsService.GetSequenceSetting();
                if (model == null)
                    return NotFound();
                // The sequence currently marked active in the sequence settings cannot be deleted
                // and is refused with Forbid.
                if (settings.ActiveSequenceIdentifier == sequenceId)
                {
                    return Forbid();
                }
                // The audit entry is written from the loaded model before the row is removed.
                this.AuditingService.AuditDelete(model);
                this.SequenceDbService.Delete(sequenceId);
                return Ok();
            }
            catch (Exception e)
            {
                return BadRequest(new ErrorFailedDescription(e.Message));
            }
        }

        [HttpGet]
        [Route("/api/v1.0/teaching/lastKnownPosition")]
        public IActionResult LastKnownPosition()
        {
            // Returns the position detection's current position as it stands.
            return Ok(this.PositionDetection.CurrentPosition);
        }
    }
}
