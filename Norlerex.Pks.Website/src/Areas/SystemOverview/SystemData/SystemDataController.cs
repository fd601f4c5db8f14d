/*
 * Shows the device's system data as a key/value table: Index loads the entries from the system
 * data service, maps each into a row through SystemDataViewModel and renders the Index view.
 */
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemData;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Core.Internationalisation.Language;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.SystemOverview.SystemData
{
    public sealed class SystemDataController : SystemOverviewBaseController
    {
        private readonly ISystemDataService SystemDataService;

        private readonly ITranslationService TranslationService;

        public SystemDataController(
            ISystemDataService systemDataService,
            ITranslationService translationService)
        {
            SystemDataService = systemDataService;
            TranslationService = translationService;
        }

        [HttpGet]
        public async Task<IActionResult> Index()
        {
            try
            {
                var entries = await SystemDataService.LoadSystemDataList();
                var viewModel = new SystemDataViewModel(entries);
                return View("Index", viewModel);
            }
            catch (Exception e)
            {
                // Any failure while loading or mapping still renders the page, with an empty table
                // from the parameterless model and a failure alert built from the exception.
                return View("Index", new SystemDataViewModel()).WithFailure(TranslationService, e);
            }
        }
    }
}
