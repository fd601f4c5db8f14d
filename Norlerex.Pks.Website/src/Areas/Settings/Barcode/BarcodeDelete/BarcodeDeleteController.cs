/*
 * Deletes a barcode entry after a confirmation page. Index loads the entry into a delete view
 * model and, if that fails, redirects to the barcode overview with a not-found alert. Delete
 * checks the posted confirmation, reloads the entry and deletes it by the id the service returned.
 * It then redirects to the overview with a success or failure alert.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services.Hardware.Settings.Barcode;
using Norlerex.Pks.Website.Areas.Settings.Barcode.BarcodeDelete.Models;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.Settings.Barcode.BarcodeDelete
{
    public class BarcodeDeleteController : SettingsBaseController
    {
        private readonly ITranslationService TranslationService;
        private readonly IBarCodeService BarCodeService;

        public BarcodeDeleteController(ITranslationService translationService, IBarCodeService barCodeService)
        {
            TranslationService = translationService;
            BarCodeService = barCodeService;
        }

        // GET: /Settings/Barcode/BarcodeDelete
        [HttpGet]
        public async Task<IActionResult> Index(int barcodeId)
        {
            var viewModel = await CreateViewModelFromId(barcodeId);

            // Any load failure arrives here as null, so this branch covers both a missing entry
            // and a service error.
            if (viewModel == null)
            {
                return RedirectToAction("Index", "BarcodeOverview").WithFailure(TranslationService.Translate("DataNotFound"));
            }

            return View("Index", viewModel);
        }

        // POST: /Settings/Barcode/BarcodeDelete/Delete
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Delete(DeleteBarcodeViewModel viewModel)
        {
            // Validation includes the typed confirmation word checked by
            // DeleteBarcodeViewModelValidator. An invalid post shows the page again with the
            // posted values.
            if (!ModelState.IsValid) return View("Index", viewModel);

            try
            {
                var barcode = await BarCodeService.Get(viewModel.BarcodeId.ToString());

                // Deletes by the id of the reloaded entry, with GetValueOrDefault turning a
                // missing id into 0.
                await BarCodeService.Delete(barcode.BarcodeId.GetValueOrDefault().ToString());

                return RedirectToAction("Index", "BarcodeOverview").WithSuccess(TranslationService.Translate("SuccessfullyDeletedData"));
            }
            catch
            {
                // Every exception, whatever its cause, leads to the same generic failure alert.
                return RedirectToAction("Index", "BarcodeOverview").WithFailure(TranslationService.Translate("FailureDeletedData"));
            }
        }

        /// <summary>
        /// Catches every exception and returns null instead, so callers must check for null.
        /// </summary>
        private async Task<DeleteBarcodeViewModel> CreateViewModelFromId(int barcodeId)
        {
            try
            {
                var sequence = await BarCodeService.Get(barcodeId.ToString());

                return new DeleteBarcodeViewModel
                {                    
                    BarcodeId = sequence.BarcodeId.GetValueOrDefault(),
                    Description = sequence.Description,
                    Priority = sequence.Priority,
                    ShouldUseSequenceId = sequence.ShouldUseSequenceId
                };
            }
            catch
            {
                return null;
            }
        }
    }
}
