/*
 * Loads the list of system data entries and shows them in a key/value view. If loading throws, the
 * page still renders with an empty list and a translated failure alert.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.SystemOverview.SystemData;

public sealed class SystemDataController : SystemOverviewBaseController
{
    private readonly ISystemDataService SystemDataService;
    private readonly ITranslationService TranslationService;

    public SystemDataController(ISystemDataService systemDataService, ITranslationService translationService)
    {
        SystemDataService = systemDataService;
        TranslationService = translationService;
    }

    [HttpGet]
    public async Task<IActionResult> Index()
    {
        try
        {
            // Each entry is converted to a row view model inside the SystemDataViewModel
            // constructor.
            List<SystemDataItem> entries = await SystemDataService.LoadSystemDataList();
            var viewModel = new SystemDataViewModel(entries);

            return View("Index", viewModel);
        }
        catch (Exception e)
        {
            // The parameterless constructor gives an empty list, so the view never receives a null
            // collection.
            return View("Index", new SystemDataViewModel()).WithFailure(TranslationService, e);
        }
    }
}
