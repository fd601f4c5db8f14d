/*
 * Renders the third-party licence text page, using a view model that loads the text from
 * resources.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.SystemOverview.ThirdPartyLicences;

public class ThirdPartyLicencesController : SystemOverviewBaseController
{
    //GET: SystemOverview/ThirdPartyLicences
    public IActionResult Index()
    {
        var viewModel = new ThirdPartyLicencesViewModel();

        return View("Index", viewModel);
    }
}
