/*
 * Shows and saves the device's diagnostic settings on one page. Index loads the stored
 * DiagnosticSetting from IDiagnosticSettingsService and wraps it in a DiagnosticSettingsViewModel.
 * The form posts back to Edit, which builds a new DiagnosticSetting with ToModel and passes it to
 * SaveSetting. Both actions render the same Index view and report the outcome as a translated
 * success or failure alert, so exceptions do not escape to the caller.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services.Hardware.Internal.Diagnostic;
using Norlerex.Pks.Services.Hardware.Internal.Diagnostic.Model;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Service.DiagnosticSettings {
    
    public class DiagnosticSettingsController : ServiceBaseController {

        private readonly IDiagnosticSettingsService DiagnosticSettingsService;
        private readonly ITranslationService TranslationService;

        public DiagnosticSettingsController(IDiagnosticSettingsService diagnosticSettingsService, ITranslationService translationService) {
            DiagnosticSettingsService = diagnosticSettingsService;
            TranslationService = translationService;
        }
        
        [HttpGet]
        public async Task<IActionResult> Index() {
            // If loading fails, the view gets no model at all, only the failure alert.
            try {
                var model = await DiagnosticSettingsService.GetSetting();
                var viewmodel = new DiagnosticSettingsViewModel(model);
                return View("Index", viewmodel);
            }
            catch (Exception e) {
                return View("Index").WithFailure(TranslationService, e);
            }
        }
        
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(DiagnosticSettingsViewModel viewModel) {
            // Invalid input skips saving and shows the posted values again, with the ModelState
            // errors still attached for display.
            if (!ModelState.IsValid) return View("Index", viewModel);
            try {
                var model = viewModel.ToModel();
                await DiagnosticSettingsService.SaveSetting(model);
                // After saving, the posted view model is shown again; the setting is not reloaded
                // from the service.
                return View("Index", viewModel)
                   .WithSuccess(TranslationService.Translate("GeneralSuccessfullyEdited"));
            }
            catch (Exception e) {
                // A failed save keeps the entered values and renders them through PartialView,
                // which in ASP.NET Core MVC does not apply the layout page.
                return PartialView("Index", viewModel).WithFailure(TranslationService, e);
            }
        }
    }
    
    /// <summary>
    /// Form-bound copy of DiagnosticSetting. Its eight properties are mapped one to one in the
    /// constructor and in ToModel, so a new setting must be added in both places or it is lost on
    /// save.
    /// </summary>
    public class DiagnosticSettingsViewModel {

        /// <summary>
        /// The parameterless constructor lets MVC model binding create the instance for Edit.
        /// </summary>
        public DiagnosticSettingsViewModel() {
        
        }

        public DiagnosticSettingsViewModel(DiagnosticSetting model) : this() {
            ShouldEnableVendorDiagnosticInterface = model.ShouldEnableVendorDiagnosticInterface;
            ShouldEnableVendorAccounts = model.ShouldEnableVendorAccounts;
            DigitsDifferenceBetweenNotification = model.DigitsDifferenceBetweenNotification;
            DigitsMaximumDifference = model.DigitsMaximumDifference;
            DigitsMinimumDifference = model.DigitsMinimumDifference;
            DigitsStandardDifference = model.DigitsStandardDifference;
            LockToolAfterPartSensor = model.LockToolAfterPartSensor;
            SetStartReleaseAfterStartTightening = model.SetStartReleaseAfterStartTightening;
        }
        
        /// <summary>
        /// Each label comes from a translation key that equals the property name.
        /// </summary>
        [LocalizedDisplayName("ShouldEnableVendorDiagnosticInterface")]
        public bool ShouldEnableVendorDiagnosticInterface { get; set; }
        
        [LocalizedDisplayName("ShouldEnableVendorAccounts")]
        public bool ShouldEnableVendorAccounts { get; set; }
        
        [LocalizedDisplayName("DigitsDifferenceBetweenNotification")]
        public int DigitsDifferenceBetweenNotification { get; set; }
        
        [LocalizedDisplayName("DigitsMinimumDifference")]
        public int DigitsMinimumDifference { get; set; }
        
        [LocalizedDisplayName("DigitsStandardDifference")]
        public int DigitsStandardDifference { get; set; }
        
        [LocalizedDisplayName("DigitsMaximumDifference")]
        public int DigitsMaximumDifference { get; set; }
        
        [LocalizedDisplayName("LockToolAfterPartSensor")]
        public bool LockToolAfterPartSensor { get; set; }
        
        [LocalizedDisplayName("SetStartReleaseAfterStartTightening")]
        public bool SetStartReleaseAfterStartTightening { get; set; }

        /// <summary>
        /// Builds a fresh DiagnosticSetting from the form values only; nothing from the stored
        /// setting is merged in.
        /// </summary>
        public DiagnosticSetting ToModel() {
            return new DiagnosticSetting() {
                ShouldEnableVendorDiagnosticInterface = ShouldEnableVendorDiagnosticInterface,
                ShouldEnableVendorAccounts = ShouldEnableVendorAccounts,
                DigitsDifferenceBetweenNotification = DigitsDifferenceBetweenNotification,
                DigitsMaximumDifference = DigitsMaximumDifference,
                DigitsMinimumDifference = DigitsMinimumDifference,
                DigitsStandardDifference = DigitsStandardDifference,
                LockToolAfterPartSensor = LockToolAfterPartSensor,
                SetStartReleaseAfterStartTightening = SetStartReleaseAfterStartTightening
            };
        }
    }
}
