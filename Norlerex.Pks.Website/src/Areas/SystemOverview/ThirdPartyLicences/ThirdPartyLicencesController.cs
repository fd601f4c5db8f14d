/*
 * Renders the third-party licence page; the view model reads the licence text from the site
 * resources when constructed, so no service is involved.
 */
using Norlerex.Pks.Website;
using Norlerex.Pks.Website.Areas.SystemOverview;
using Norlerex.Pks.Website.Areas.SystemOverview.ThirdPartyLicences;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.SystemOverview.ThirdPartyLicences
{
    public class ThirdPartyLicencesController : SystemOverviewBaseController
    {
        public IActionResult Index()
        {
            ThirdPartyLicencesViewModel viewModel = new ThirdPartyLicencesViewModel();
            return View("Index", viewModel);
        }
    }
}
