/*
 * Loads and saves the type plate settings, with both actions rendering the Index view. Index reads
 * the stored plate and wraps it in a view model. It then asks the sequence service for the last
 * known world position. Each axis that reads zero adds a translated warning, and when no serial
 * number is stored yet the axis checkboxes are preset from that same position. Edit turns the
 * posted view model back into a plate, stores it and shows a success or failure alert.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services.Hardware.Internal.TypePlates;
using Norlerex.Pks.Services.Hardware.Sequences;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Service.TypePlateSettings
{
    public class TypePlateSettingsController : ServiceBaseController
    {
        private readonly ITypePlateService TypePlateService;
        private readonly ITranslationService TranslationService;
        private readonly ISequenceService SequenceService;

        public TypePlateSettingsController(ITypePlateService typePlateService, ITranslationService translationService, ISequenceService sequenceService)
        {
            TypePlateService = typePlateService;
            TranslationService = translationService;
            SequenceService = sequenceService;
        }

        /// <summary>
        /// Shows the index view
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> Index()
        {
            try
            {
                var model = await TypePlateService.Get();
                TypePlateViewModel viewmodel = new TypePlateViewModel(model);
                await AppendWarnings(viewmodel);
                return View("Index", viewmodel);
            }
            catch (Exception e)
            {
                // If loading fails, the view is rendered without a model and the exception becomes
                // a translated failure alert.
                return View("Index").WithFailure(TranslationService, e);
            }
        }

        /// <summary>
        /// This will update the <see cref="TypePlate"/> object.
        /// </summary>
        /// <param name="viewModel">The viewmodel <see cref="TypePlateViewModel"/> object.</param>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(TypePlateViewModel viewModel)
        {
            // Invalid input is shown again with the posted values, and the axis warnings are not
            // recalculated on this path.
            if (!ModelState.IsValid) return View("Index", viewModel);
            try
            {
                TypePlate model = viewModel.ToModel();
                await TypePlateService.Update(model);

                return View("Index", viewModel).WithSuccess(TranslationService.Translate("GeneralSuccessfullyEdited"));
            }
            catch (Exception e)
            {
                return PartialView("Index", viewModel).WithFailure(TranslationService, e);
            }
        }

        private async Task AppendWarnings(TypePlateViewModel viewModel)
        {
            WorldPosition lastPosition = await SequenceService.GetLastKnownPosition();
            // A zero coordinate counts as no value for that axis, and each check stands alone. For
            // example, X 0, Y 5, Z 0 adds NoXFound and then NoZFound.
            if (lastPosition.Y == 0)
            {
                viewModel.PossibleErrors.Add(TranslationService.Translate("NoYFound"));
            }
            if (lastPosition.X == 0)
            {
                viewModel.PossibleErrors.Add(TranslationService.Translate("NoXFound"));
            }
            if (lastPosition.Z == 0)
            {
                viewModel.PossibleErrors.Add(TranslationService.Translate("NoZFound"));
            }
            // The same position read is reused for the checkbox presets, so the sequence service
            // is asked only once per request.
            SelectCheckboxes(viewModel, lastPosition);
        }

        private static void SelectCheckboxes(TypePlateViewModel viewModel, WorldPosition lastPosition)
        {
            // Defaults apply only to a plate without a serial number. Once a serial number exists,
            // the flags are kept as they came from the service.
            if (!string.IsNullOrEmpty(viewModel.SerialNumber)) return;
            // Every axis starts enabled and is switched off where the position reads zero. For
            // example, X 12, Y 0, Z 3 gives UseX and UseZ true and UseY false.
            viewModel.UseY = true;
            viewModel.UseX = true;
            viewModel.UseZ = true;
            if (lastPosition.Y == 0)
            {
                viewModel.UseY = false;
            }
            if (lastPosition.X == 0)
            {
                viewModel.UseX = false;
            }
            if (lastPosition.Z == 0)
            {
                viewModel.UseZ = false;
            }
        }
    }
}
