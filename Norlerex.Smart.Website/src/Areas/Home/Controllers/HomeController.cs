/*
 * Serves the home dashboard. Index loads dashboard content from the dashboard service, maps it to
 * a HomeViewModel and renders the Index view. When the update provider reports a newer version, an
 * information alert with the provider's text is attached. Global messages are added on both
 * success paths. Any exception during loading, mapping or the version check yields the Index view
 * with an empty model and a failure alert built through the translation service.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Smart.Services.Hardware.Dashboard;
using Norlerex.Smart.Services.Hardware.Dashboard.Model;
using Norlerex.Smart.Services.Infrastructure.Update;
using Norlerex.Smart.Website.Areas.Home.Models;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Norlerex.Smart.Website.Infrastructure.GlobalMessages;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Home.Controllers
{
    public sealed class HomeController : HomeBaseController
    {
        #region Fields

        private readonly IUpdateProvider UpdateProvider;
        private readonly IDashboardService DashboardService;
        private readonly ITranslationService TranslationService;

        public HomeController(IUpdateProvider updateProvider, IDashboardService dashboardService, ITranslationService translationService) 
        {
            this.UpdateProvider = updateProvider;
            this.DashboardService = dashboardService;
            this.TranslationService = translationService;
        }

        #endregion

        #region Methods

        public async Task<IActionResult> Index()
        {
            try
            {
                DashboardContent dashboardContent = await this.DashboardService.LoadDashboard();
                HomeViewModel viewModel = HomeViewModel.ToViewModel(dashboardContent);

                // The version check runs only after the dashboard has loaded and been mapped. Its
                // alert text comes straight from the update provider, not from the translation
                // service.
                if (await this.UpdateProvider.HasNewerVersion())
                {
                    string translated = this.UpdateProvider.GetInfoTextForAlert();
                    return View("Index", viewModel).WithInformation(translated).AddGlobalMessagesToViewResult();
                }

                return View("Index", viewModel).AddGlobalMessagesToViewResult();
            }
            catch (Exception ex)
            {
                // An empty HomeViewModel still has a non-null SystemData list, so the view can
                // render even when loading failed.
                return View("Index", new HomeViewModel()).WithFailure(this.TranslationService, ex);
            }
        }

        #endregion
    }
}
