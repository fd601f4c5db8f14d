/*
 * Serves one form for creating and editing barcode entries and saves them through a JSON endpoint.
 * Create starts from default values and Edit loads the entry by id. Both then read the sequence
 * settings for the operating mode, fill the sequence dropdown from all sequences and set IsEdit so
 * the view knows which case it shows. SaveBarcode takes the entry as a JSON request body and
 * creates or updates it through the barcode service. It answers with a JSON object holding a
 * success flag, the entry id and a message, instead of rendering a view.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions;
using Norlerex.Pks.Services.Hardware.Settings.Barcode;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BarCodeEntry = Norlerex.Pks.Services.Hardware.Settings.Barcode.Model.BarCodeEntry;
using Sequence = Norlerex.Pks.Services.Hardware.Sequences.Model.Sequence;
using ISequenceService = Norlerex.Pks.Services.Hardware.Sequences.ISequenceService;

namespace Norlerex.Pks.Website.Areas.Settings.Barcode.BarcodeCreateOrEdit
{
    public sealed class BarcodeCreateOrEditController : SettingsBaseController
    {
        private readonly ITranslationService TranslationService;
        private readonly IBarCodeService BarCodeService;
        private readonly ISequenceSettingsService SequenceSettingsService;
        private readonly ISequenceService SequenceService;

        public BarcodeCreateOrEditController(ITranslationService translationService, IBarCodeService barCodeService, ISequenceSettingsService sequenceSettingsService, ISequenceService sequenceService)
        {
            TranslationService = translationService;
            BarCodeService = barCodeService;
            SequenceSettingsService = sequenceSettingsService;
            SequenceService = sequenceService;
        }

        [HttpGet]
        public async Task<IActionResult> Create()
        {
            // The model is created before the try so the catch block still has one to render,
            // though its sequence list is then unset.
            var viewModel = new BarcodeCreateOrEditViewModel();
            try
            {
                var sequenceSettings = await SequenceSettingsService.GetSequenceSetting();
                // prepare basic data for an empty form
                var defaultModel = FillViewModelWithDefaultValues(viewModel);
                var sequences = await SequenceService.GetAll();
                FillSelectableItemLists(defaultModel, sequences);
                // IsEdit false tells the shared Index view that this is a new entry.
                defaultModel.IsEdit = false;
                defaultModel.OperatingMode = sequenceSettings.OperatingMode;

                return View("Index", defaultModel);
            }
            catch(Exception e)
            {
                return View("Index", viewModel).WithFailure(TranslationService, e);
            }
        }

        [HttpGet]
        public async Task<IActionResult> Edit(int barcodeId)
        {
            // Starts empty and is replaced by the loaded entry. If any load fails, the empty model
            // is shown together with the failure alert.
            var viewModel = new BarcodeCreateOrEditViewModel();
            try
            {
                // The barcode service looks entries up by string id, so the integer route value is
                // converted first.
                var barcode = await BarCodeService.Get(barcodeId.ToString());

                var sequenceSettings = await SequenceSettingsService.GetSequenceSetting();
                viewModel = BarcodeCreateOrEditViewModel.ToViewModel(barcode);
                var sequences = await SequenceService.GetAll();
                FillSelectableItemLists(viewModel, sequences);
                viewModel.IsEdit = true;
                viewModel.OperatingMode = sequenceSettings.OperatingMode;
                return View("Index", viewModel);
            }
            catch(Exception e)
            {
                return View("Index", viewModel).WithFailure(TranslationService, e);
            }
        }

        /// <summary>
        /// Creates or updates the barcode and returns the result as JSON.
        /// </summary>
        /// <param name="barCodeEntry">The barcode to save.</param>
        public async Task<IActionResult> SaveBarcode([FromBody] BarCodeEntry barCodeEntry)
        {
            // The null-conditional is needed because a failed body binding can leave the entry
            // null, which yields a null EntryId in the reply.
            if (!ModelState.IsValid)
            {
                return Json(new
                    {
                        Success = false,
                        EntryId = barCodeEntry?.BarcodeId,
                        Message = TranslationService.Translate("ModelStateInValid")
                    });
            }

            try
            {
                // Create and update share this one call, and the reply's EntryId is read from the
                // same object that was passed in.
                await BarCodeService.CreateOrUpdate(barCodeEntry);
                return Json(new
                    {
                        Success = true,
                        EntryId = barCodeEntry.BarcodeId,
                        Message = ""
                    });
            }
            catch (GatewayFailedException ex)
            {
                // Gateway failures report the description carried by their error. This catch must
                // stay above the general one, because C# does not allow a specific catch after a
                // general one.
                return Json(new
                    {
                        Success = false,
                        EntryId = barCodeEntry.BarcodeId,
                        Message = ex.Error.Description
                    });
            }
            catch (Exception ex)
            {
                // Any other exception reports its raw, untranslated message text.
                return Json(new
                    {
                        Success = false,
                        EntryId = barCodeEntry.BarcodeId,
                        Message = ex.Message
                    });
            }
        }

        /// <summary>
        /// Sets only the four form fields for an empty form. BarcodeId becomes null, because its
        /// default as int? is null, and Priority starts at 1.
        /// </summary>
        private static BarcodeCreateOrEditViewModel FillViewModelWithDefaultValues(BarcodeCreateOrEditViewModel viewModel)
        {
            viewModel.BarcodeId = default;
            viewModel.Priority = 1;
            viewModel.Description = string.Empty;
            viewModel.BarcodeExample = string.Empty;

            return viewModel;
        }

        /// <summary>
        /// Replaces SelectableSequences with a new list on each call. Each option's value is the
        /// sequence identifier, not the displayed sequence number.
        /// </summary>
        private static void FillSelectableItemLists(BarcodeCreateOrEditViewModel model, List<Services.Hardware.Sequences.Model.Sequence> sequenceList)
        {
            // Offers only sequences valid for the sequence controller, ordered by number. A sequence with
            // number 0 or less shows just its product name, e.g. 3 and "Gear" give "3: Gear" while
            // 0 gives "Gear".
            model.SelectableSequences = sequenceList.Where(s => s.SequenceIsValidForOperationMode == Services.Hardware.Settings.SequenceSettings.Model.OperatingMode.SequenceController).OrderBy(x => x.SequenceNumber).Select(n => new SelectListItem
            {
                Value = n.SequenceIdentifier.ToString(),
                Text = n.SequenceNumber > 0 ? n.SequenceNumber + ": " + n.ProductName : n.ProductName
            }).ToList();
        }
    }
}
