/*
 * Lists the available manuals and their languages, as loaded by IManualsService, on a single page.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Service.Manuals;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Service.Manuals {
    public sealed class ManualsController : ServiceBaseController
    {
        private readonly IManualsService ManualsService;
        private readonly ITranslationService TranslationService;

        public ManualsController(IManualsService manualsService, ITranslationService translationService) {
            ManualsService = manualsService;
            TranslationService = translationService;
        }

        [HttpGet]
        public async Task<IActionResult> Index() {
            try {
                // LoadManuals supplies both the manual list and the language list in one
                // collection.
                var modules = await ManualsService.LoadManuals();
                var model = new ManualsViewModel(modules);
                return View("Index", model);
            }
            catch (Exception e) {
                // On failure the view still gets a model whose two lists are empty rather than
                // null, so it can render next to the failure alert.
                return View("Index", new ManualsViewModel()).WithFailure(TranslationService, e);
            }
        }
    }
}
