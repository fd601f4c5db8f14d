/*
 * Shows the update notice: Index asks the update provider for the update result and copies its
 * change log link and newest version number into the view model.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Infrastructure.Update;
using Norlerex.Update.Client.Model;

namespace Norlerex.Pks.Website.Areas.UpdateAvailable
{
    public class UpdateAvailableController : UpdateAvailableBaseController
    {
        private readonly IUpdateProvider UpdateProvider;

        public UpdateAvailableController(IUpdateProvider updateProvider)
        {
            UpdateProvider = updateProvider;
        }
        public async Task<IActionResult> Index()
        {
            UpdateResult updateResult = await UpdateProvider.GetUpdateResult();
            UpdateAvailableViewModel viewModel = new UpdateAvailableViewModel();
            viewModel.ChangeLogUrl = updateResult.ChangeLogUrl;
            viewModel.VersionNumber = updateResult.NewestVersionNumber;
            // No view name is given, so the default view for the Index action is used.
            return View(viewModel);
        }
    }
}
