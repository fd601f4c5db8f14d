/*
 * Shows and saves the sequence settings. Index loads the stored settings, whether the "barcode"
 * module is activated and all sequences, then builds the dropdowns. Edit maps the no-sequence
 * choice to null, rebuilds the dropdowns, and on a valid form saves and redirects back to Index
 * with a success alert. The sequence dropdown starts with a no-sequence entry of value 0, which
 * Edit turns back into null before saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services.Hardware.Sequences;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;

namespace Norlerex.Pks.Website.Areas.Settings.Sequence
{
    public sealed class SequenceController : SettingsBaseController
    {
        private readonly ITranslationService TranslationService;

        private readonly ISequenceSettingsService SequenceSettingsService;

        private readonly ISequenceService SequenceService;

        private readonly IActivatableModulesService ActivatableModulesService;

        public SequenceController(ITranslationService translationService,
            ISequenceSettingsService sequenceSettingsService, ISequenceService sequenceService,
            IActivatableModulesService activatableModulesService)
        {
            TranslationService = translationService;
            SequenceSettingsService = sequenceSettingsService;
            SequenceService = sequenceService;
            ActivatableModulesService = activatableModulesService;
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            try
            {
                var sequenceSettings = await SequenceSettingsService.GetSequenceSetting();
                var model = new SequenceViewModel(sequenceSettings);
                // Not part of the stored settings, so it is set after the view model is built.
                model.IsBarcodeFeatureActivated = await ActivatableModulesService.IsActivated("barcode");
                // All sequences are passed on unfiltered; FillSelectableItemLists applies the
                // operation mode filter.
                var sequences = await SequenceService.GetAll();
                FillSelectableItemLists(model, sequences, TranslationService);
                return View(nameof(Index), model);
            }
            catch (Exception e)
            {
                // Rendered without a model, so no dropdowns or loaded values reach the view.
                return View(nameof(Index)).WithFailure(TranslationService, e);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(SequenceViewModel viewModel)
        {
            // Value 0 is the no-sequence entry added in FillSelectableItemLists, so saving it
            // stores no active sequence instead of identifier 0.
            if (viewModel.ActiveSequenceIdentifier == 0)
                viewModel.ActiveSequenceIdentifier = null;

            // Only sequences valid for the sequence controller can be offered. FillSelectableItemLists applies
            // the same filter again, so this one only narrows the list early.
            var sequences = (await SequenceService.GetAll())
                .Where(c => c.SequenceIsValidForOperationMode == OperatingMode.SequenceController).ToList();

            FillSelectableItemLists(viewModel, sequences, TranslationService);

            // An invalid form re-renders the page with the dropdowns just rebuilt.
            if (!ModelState.IsValid)
                return View(nameof(Index), viewModel);

            try
            {
                await SequenceSettingsService.SaveSequenceSetting(viewModel.ToSequenceSetting());
                // Redirects instead of rendering, passing the view model as route values for
                // Index.
                return RedirectToAction(nameof(Index), viewModel).WithSuccess(
                    TranslationService.Translate("SequenceSettingsSuccessfullySaved"));
            }
            catch (Exception e)
            {
                return View(nameof(Index), viewModel).WithFailure(TranslationService, e);
            }
        }

        private static void FillSelectableItemLists(SequenceViewModel model, List<Services.Hardware.Sequences.Model.Sequence> sequenceList,
            ITranslationService translationService)
        {
            // Ordered by the display text the provider gives, not by enum value.
            model.SelectableOperatingModes = new OperatingModeProvider().All()
                .OrderBy(c => c.Text);

            // Sequence number 3 with product name P shows as "3: P", and number 0 shows only "P";
            // lower numbers come first.
            model.SelectableSequences = sequenceList
                .Where(c => c.SequenceIsValidForOperationMode == OperatingMode.SequenceController)
                .OrderBy(x => x.SequenceNumber)
                .Select(n =>
                {
                    return new SelectListItem
                    {
                        Value = n.SequenceIdentifier.ToString(),
                        Text = (n.SequenceNumber > 0)
                            ? n.SequenceNumber + ": " + n.ProductName
                            : n.ProductName
                    };
                }).ToList();

            // Inserted at position 0 after sorting, so it stays first; its value "0" is what Edit
            // maps to null.
            model.SelectableSequences.Insert(0, new SelectListItem(translationService.Translate("NoSequenceActive"), 0.ToString()));
        }
    }
}
