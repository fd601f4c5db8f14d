/*
 * Builds the authenticated home dashboard page. It loads dashboard figures from the dashboard
 * service, maps them into a HomeViewModel, and asks the update provider whether a version newer
 * than the running one exists. Every path renders the Index view. A newer version adds an
 * information alert, and both success paths call AddGlobalMessagesToViewResult. Any exception
 * yields an empty view model with a failure alert built through the translation service.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services;
using Norlerex.Pks.Services.Hardware.Dashboard;
using Norlerex.Pks.Services.Infrastructure.Update;
using Norlerex.Pks.Website.Areas.Home.Models;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Pks.Website.Infrastructure.GlobalMessages;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Home.Controllers
{
    
    public sealed class HomeController : HomeBaseController
    {
        private readonly IUpdateProvider UpdateProvider;
        private readonly IDashboardService DashboardService;
        private readonly ITranslationService TranslationService;

        public HomeController(IUpdateProvider updateProvider, IDashboardService dashboardService, ITranslationService translationService)
        {
            UpdateProvider = updateProvider;
            DashboardService = dashboardService;
            TranslationService = translationService;
        }

        public async Task<IActionResult> Index()
        {
            try
            {
                var dashboardContent = await DashboardService.LoadDashboard();
                var viewModel = HomeViewModel.ToViewModel(dashboardContent);

                // The check compares against the running build's version number. It runs only
                // after the dashboard has loaded, so a dashboard failure skips it.
                var newerVersionAvailable = await UpdateProvider.HasNewerVersion(SoftwareVersionInfo.VersionNumber);
                if (newerVersionAvailable)
                {
                    var translated = UpdateProvider.GetInfoTextForAlert();
                    return View("Index", viewModel)
                        .WithInformation(translated)
                        .AddGlobalMessagesToViewResult();
                }

                return View("Index", viewModel).AddGlobalMessagesToViewResult();
            }
            catch (Exception e)
            {
                // A failure in either service call lands here, and AddGlobalMessagesToViewResult
                // is not called on this path.
                return View("Index", new HomeViewModel()).WithFailure(TranslationService, e);
            }
        }
    }
}
