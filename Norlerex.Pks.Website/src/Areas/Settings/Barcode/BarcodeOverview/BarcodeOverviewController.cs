/*
 * Builds the barcode settings overview page. Index loads all barcodes, the sequence setting and
 * every sequence, then looks up each barcode's sequence to get the product name shown in its row.
 * It then adds whether the barcode module is activated, the operating mode, and whether any
 * sequence exists. Any exception along the way replaces the page with an empty model and a
 * translated failure alert.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Settings.Barcode;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings;
using Norlerex.Pks.Services.Hardware.Sequences;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.Settings.Barcode.BarcodeOverview
{
    public class BarcodeOverviewController : SettingsBaseController
    {
        private readonly IActivatableModulesService ActivatableModules;
        private readonly ITranslationService TranslationService;
        private readonly IBarCodeService BarcodeService;
        private readonly ISequenceSettingsService SequenceSettingsService;
        private readonly ISequenceService SequenceService;

        public BarcodeOverviewController(
            Services.Hardware.Internal.ActivatableModules.IActivatableModulesService activatableModules,
            ITranslationService translationService,
            IBarCodeService barcodeService,
            ISequenceSettingsService sequenceSettingsService,
            ISequenceService sequenceService)
        {
            ActivatableModules = activatableModules;
            TranslationService = translationService;
            BarcodeService = barcodeService;
            SequenceSettingsService = sequenceSettingsService;
            SequenceService = sequenceService;
        }

        public async Task<IActionResult> Index()
        {
            try
            {
                var viewModel = new BarcodeOverviewViewModel();

                var barcodes = await BarcodeService.All();
                var sequenceSettings = await SequenceSettingsService.GetSequenceSetting();
                // The full sequence list is used below only to decide whether the no-sequence
                // modal is shown.
                var sequences = await SequenceService.GetAll();

                foreach (var code in barcodes)
                {
                    // One lookup per barcode by its ShouldUseSequenceId; the sequence's
                    // ProductName becomes the row's displayed name.
                    var sequenceName = await SequenceService.Get(code.ShouldUseSequenceId);
                    var singleCode = BarcodeEntryViewModel.ToViewModel(code, sequenceName.ProductName);

                    viewModel.BarcodeEntries.Add(singleCode);
                }

                viewModel.IsBarcodeActivated = await ActivatableModules.IsActivated("barcode");
                viewModel.OperatingMode = sequenceSettings.OperatingMode;
                // With zero sequences, for example before any are created, the count is 0, which
                // sets the flag that shows the no-sequence modal.
                viewModel.ShowNoSequenceModal = sequences.Count == 0;

                return View("Index", viewModel);
            }
            catch (Exception e)
            {
                // A fresh model keeps the page renderable, with no rows and default flags, while
                // the alert reports the error.
                return View("Index", new BarcodeOverviewViewModel()).WithFailure(TranslationService, e);
            }
        }
    }
}
