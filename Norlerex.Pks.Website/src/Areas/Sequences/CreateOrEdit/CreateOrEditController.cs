/*
 * Serves the create, copy and edit pages for sequences, plus the JSON endpoints their page script
 * calls to load a sequence, save it and read the last position. The page actions build a
 * CreateOrEditViewModel, either filled with defaults or mapped from a stored sequence. They add
 * type plate data and the "messageStepInProcess" module flag, then render the shared Index view,
 * attaching a translated failure alert when loading throws. SaveSequence turns the posted model
 * into a Sequence with CreatePostModel, stores it to obtain its id, then uploads each product
 * image against that id. The JSON endpoints answer with a success flag and a dataObject holding
 * either the payload or an error text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Sequences;
using MessagePack;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Pks.Services.Hardware.Internal.TypePlates;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;

namespace Norlerex.Pks.Website.Areas.Sequences.CreateOrEdit;

public sealed class CreateOrEditController : SequencesBaseController
{
    private readonly ITranslationService TranslationService;
    private readonly ISequenceService SequenceService;
    private readonly ISequenceSettingsService SequenceSettingsService;
    private readonly ITypePlateService TypePlateService;
    private readonly IActivatableModulesService ActivatableModulesService;

    public CreateOrEditController(ITranslationService translationService,
        ISequenceService sequenceService,
        ISequenceSettingsService sequenceSettingsService,
        ITypePlateService typePlateService,
        IActivatableModulesService activatableModulesService)
    {
        TranslationService = translationService;
        SequenceService = sequenceService;
        SequenceSettingsService = sequenceSettingsService;
        TypePlateService = typePlateService;
        ActivatableModulesService = activatableModulesService;
    }

    /// <summary>
    /// Opens an empty form for a new sequence; if loading the defaults throws, the Index view
    /// renders the constructor-initialised model with the failure alert.
    /// </summary>
    [HttpGet]
    public async Task<IActionResult> Create()
    {
        var viewModel = new CreateOrEditViewModel();

        try
        {
            await FillViewModelWithDefaultValues(viewModel);

            return View("Index", viewModel);
        }
        catch (Exception e)
        {
            return View("Index", viewModel)
                .WithFailure(TranslationService, e);
        }
    }

    /// <summary>
    /// Duplicates the stored sequence in the backend and shows the copy in the editor; Edit catches
    /// its own load errors, so this catch redirects to the overview only when the copy itself
    /// fails.
    /// </summary>
    [HttpGet]
    public async Task<IActionResult> Copy(int sequenceIdToCopy)
    {
        try
        {
            var copiedSequenceId = await SequenceService.CopyAndReturnNewId(sequenceIdToCopy);

            return await Edit(copiedSequenceId);
        }
        catch (Exception ex)
        {
            return RedirectToAction("Index", "Overview")
                .WithFailure(TranslationService, ex);
        }
    }

    [HttpGet]
    public async Task<IActionResult> Edit(int sequenceId)
    {
        // Stays empty if any load below throws, so the view then renders a blank form with the
        // failure alert.
        var viewModel = new CreateOrEditViewModel();

        try
        {
            var sequence = await SequenceService.Get(sequenceId);
            var typePlateData = await TypePlateService.Get();
            var messageStepInProcess = await ActivatableModulesService.IsActivated("messageStepInProcess");

            // ToViewModel replaces the empty model; type plate data and the module flag are not
            // part of a Sequence and are set afterwards.
            viewModel = CreateOrEditViewModel.ToViewModel(sequence);
            viewModel.TypePlateData = typePlateData;
            viewModel.IsMessageInProcessActivated = messageStepInProcess;
            return View("Index", viewModel);
        }
        catch (Exception e)
        {
            return View("Index", viewModel)
                .WithFailure(TranslationService, e);
        }
    }

    /// <summary>
    /// Returns the steps of a stored sequence serialized with MessagePack; the byte array reaches
    /// the client as a Base64 string inside the JSON. On failure sequenceIdentifier echoes the
    /// requested id and dataObject carries the error text.
    /// </summary>
    public async Task<IActionResult> GetSequenceAsBytes([FromBody] int sequenceId)
    {
        try
        {
            var sequence = await SequenceService.Get(sequenceId);
            var sequenceSteps = MessagePackSerializer.Serialize(sequence.SequenceSteps);
            return Json(new
            {
                success = true,
                sequenceIdentifier = sequence.SequenceIdentifier,
                dataObject = sequenceSteps
            });
        }
        catch (GatewayFailedException ex)
        {
            // Gateway failures report the backend's error description rather than the exception
            // message.
            return Json(new
            {
                success = false,
                sequenceIdentifier = sequenceId,
                dataObject = ex.Error.Description,
            });
        }
        catch (Exception ex)
        {
            return Json(new
            {
                success = false,
                sequenceIdentifier = sequenceId,
                dataObject = ex.Message,
            });
        }
    }

    public async Task<IActionResult> SaveSequence([FromBody] SequencePostModel sequence)
    {
        // Invalid posts are answered as JSON with a translated message instead of an error status,
        // so the page script handles them like any other failed save.
        if (!ModelState.IsValid)
        {
            return Json(new
            {
                success = false,
                sequenceIdentifier = sequence.SequenceIdentifier,
                dataObject = TranslationService.Translate("ModelStateInValid")
            });
        }

        // Kept outside the try so both catch blocks can report it: it is the posted id (null for a
        // new sequence) until SendToBackend succeeds, and the stored id afterwards.
        int? sequenceIdentifier = sequence.SequenceIdentifier;

        try
        {
            // Taken before the posted model is dropped, because the images are uploaded only once
            // the sequence id is known.
            var images = sequence.ProductImages;


            sequenceIdentifier = await SendToBackend(sequence);
            sequence = null; // Frees memory
            // Images are sent one per call, with their list index as the position. Each slot is
            // cleared and a collection forced after its upload, so finished images can be
            // reclaimed while the rest are sent. If an upload throws, the sequence and earlier
            // images stay stored, and the response carries success false with the new id.
            for (var i = 0; i < images.Count; i++)
            {
                await SequenceService.InsertImage(sequenceIdentifier.Value, images[i], i);
                images[i] = null;
                GC.Collect();
            }

            return Json(new
            {
                success = true,
                sequenceIdentifier = sequenceIdentifier,
                dataObject = "",
            });
        }
        catch (GatewayFailedException ex)
        {
            return Json(new
            {
                success = false,
                sequenceIdentifier = sequenceIdentifier,
                dataObject = ex.Error.Description,
            });
        }
        catch (Exception ex)
        {
            return Json(new
            {
                success = false,
                sequenceIdentifier = sequenceIdentifier,
                dataObject = ex.Message,
            });
        }
    }

    /// <summary>
    /// Returns the id the backend assigns or keeps for the sequence, which SaveSequence then uses
    /// to attach the images.
    /// </summary>
    private async Task<int> SendToBackend(SequencePostModel sequence)
    {
        /* We create Sequence over the SequencePostModel, which has the "stubs" of the images as strings.
         * Those stubs we don't want to send to the backend, so we opt out the images from the SequencePostModel.
         * The actual binary data of the images is acquired from the SequenceService later when the stubs are
         * stitiched together with the respective binary data from the backend-database
         */
        var postSequence = CreatePostModel(sequence);
        sequence = null; // Frees memory

        return await SequenceService.UpdateOrCreateAndReturnsNewId(postSequence);
    }

    /// <summary>
    /// Asks the backend for the last known world position; any exception is returned as its message
    /// with success false.
    /// </summary>
    public async Task<IActionResult> GetLastPosition()
    {
        try
        {
            var worldPosition = await SequenceService.GetLastKnownPosition();

            return Json(new
            {
                success = true,
                dataObject = worldPosition
            });
        }
        catch (Exception ex)
        {
            return Json(new
            {
                success = false,
                dataObject = ex.Message
            });
        }
    }

    /// <summary>
    /// Creates a Sequence to send to the backend by the SequencePostModel
    /// </summary>
    /// <param name="sequence">Sequence as return by the frontend JS</param>
    /// <returns>A full Sequence which can then be safely send to the backend</returns>
    /// <exception cref="System.NotSupportedException"></exception>
    private static Sequence CreatePostModel(SequencePostModel sequence)
    {
        var returnSequence = new Sequence();
        returnSequence.SequenceNumber = sequence.SequenceNumber;
        returnSequence.ProductName = sequence.ProductName;
        returnSequence.DefaultTemplate = sequence.DefaultTemplate;
        returnSequence.PartUnlockingBehaviour = sequence.PartUnlockingBehaviour;
        // Sent empty; the images follow one by one in SaveSequence.
        returnSequence.ProductImages = new List<string>();
        returnSequence.PositionMode = sequence.PositionMode;
        returnSequence.SequenceIdentifier = sequence.SequenceIdentifier;
        returnSequence.SequenceIsValidForOperationMode = sequence.SequenceIsValidForOperationMode;
        returnSequence.EnableToolBoxSupport = sequence.EnableToolBoxSupport;
        // Sized to the posted step count; steps are added in their posted order.
        returnSequence.SequenceSteps = new List<ISequenceStep>(sequence.SequenceSteps.Count);
        returnSequence.PartSensorUsage = sequence.PartSensorUsage;

        foreach (var stepFromPost in sequence.SequenceSteps)
        {
            // Only ShowMessage and FastenPosition are mapped: a ShowMessage step takes the message
            // text but no position or programs, while a FastenPosition step takes the world
            // position and both programs.
            if (stepFromPost.StepType == StepType.ShowMessage)
            {
                returnSequence.SequenceSteps.Add(new SequenceShowMessage()
                {
                    DisplayedMessage = stepFromPost.DisplayedMessage,
                    DisplayName = stepFromPost.DisplayName,
                    ImagePosition = stepFromPost.ImagePosition,
                    OverwriteDefaultTemplate = stepFromPost.OverwriteDefaultTemplate,
                    ShouldOverWriteDefaultTemplate = stepFromPost.ShouldOverWriteDefaultTemplate,
                    UseImageAtPosition = stepFromPost.UseImageAtPosition
                });
            }
            else if (stepFromPost.StepType == StepType.FastenPosition)
            {
                returnSequence.SequenceSteps.Add(new SequenceFastenPosition()
                {
                    DisplayName = stepFromPost.DisplayName,
                    ImagePosition = stepFromPost.ImagePosition,
                    OverwriteDefaultTemplate = stepFromPost.OverwriteDefaultTemplate,
                    WorldPosition = stepFromPost.WorldPosition,
                    ShouldOverWriteDefaultTemplate = stepFromPost.ShouldOverWriteDefaultTemplate,
                    ScrewdriverProgrammToUse = stepFromPost.ScrewdriverProgrammToUse,
                    ToolboxProgrammToUse = stepFromPost.ToolboxProgrammToUse,
                    UseImageAtPosition = stepFromPost.UseImageAtPosition,
                });
            }
            else
            {
                // Any other step type aborts the whole mapping before anything is stored;
                // SaveSequence then returns success false with this exception's message.
                throw new NotSupportedException();
            }
        }

        return returnSequence;
    }

    /// <summary>
    /// Sets the defaults a new sequence form starts with; the three awaited loads come first, so if
    /// one fails none of the values below are set.
    /// </summary>
    private async Task FillViewModelWithDefaultValues(CreateOrEditViewModel viewModel)
    {
        var settings = await SequenceSettingsService.GetSequenceSetting();
        var messageStepInProcess = await ActivatableModulesService.IsActivated("messageStepInProcess");
        var typePlateData = await TypePlateService.Get();

        // Part unlocking on failure is allowed by default, for users from the Operator group
        // upward.
        viewModel.PartUnlockingBehaviour.IsEnabled = true;
        viewModel.PartUnlockingBehaviour.MinimumUserLevelForPartUnlockingOnFailure = UserGroup.Operator;

        // Retry on NIO is on by default, with screwdriver program 15 and a retry count of 3 before
        // the part fails.
        viewModel.DefaultTemplate.RetryOnNio.IsEnabled = true;
        viewModel.DefaultTemplate.RetryOnNio.ProgramNumberScrewdriver = 15;
        viewModel.DefaultTemplate.RetryOnNio.RetryCountOnNioUntilPartFailure = 3;

        // All three axes are checked by default with standard tolerance.
        viewModel.DefaultTemplate.InterpretZCoordinate = true;
        viewModel.DefaultTemplate.InterpretYCoordinate = true;
        viewModel.DefaultTemplate.InterpretXCoordinate = true;
        viewModel.DefaultTemplate.PositionTolerance = PositionTolerance.Standard;

        // The operating mode is preselected from the global sequence settings; all modes from
        // OperatingModeProvider are offered for selection.
        viewModel.SelectedOperatingMode = settings.OperatingMode;
        viewModel.SelectableOperatingModes = new OperatingModeProvider().All();
        viewModel.EnableToolBoxSupport = false;
        viewModel.TypePlateData = typePlateData;
        viewModel.IsMessageInProcessActivated = messageStepInProcess;
    }
}
