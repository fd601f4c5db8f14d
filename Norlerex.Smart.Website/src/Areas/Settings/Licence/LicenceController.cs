/*
 * Serves the licence settings page: the loader comes in through the constructor, and Index awaits
 * it to build a LicenceViewModel and then renders the Index view with that model.
 */
using Norlerex.Mvc.Core.Controllers;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Areas.Settings.Licence
{
    public class LicenceController : SettingsBaseController
    {
        private readonly LicenceViewModelLoader ViewModelLoader;

        public LicenceController(LicenceViewModelLoader viewModelLoader)
        {
            ViewModelLoader = viewModelLoader;
        }

        public async Task<IActionResult> Index()
        {
            var viewModel = await ViewModelLoader.LoadViewModel();
            return View("Index", viewModel);
        }
    }
}
