/*
 * Serves the system messages page, whose grid loads its rows separately. Index renders the page
 * shell with an empty model and, when a messageKey is given, a translated success alert.
 * DataForGrid loads every message, maps each one and lets Kendo apply the grid request's paging,
 * sorting and filtering in memory. DeleteAllSystemMessages deletes through the service and then
 * redirects to Index with a message key. After a failure it falls back to the Index view with an
 * alert.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Smart.Website.Areas.SystemOverview.Infrastructure;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.SystemOverview.SystemMessagesOverview;

public sealed class SystemMessagesOverviewController : SystemOverviewBaseController
{
    private readonly ISystemMessagesService SystemMessagesService;
    private readonly ITranslationService TranslationService;

    public SystemMessagesOverviewController(ISystemMessagesService systemMessagesService,
        ITranslationService translationService)
    {
        SystemMessagesService = systemMessagesService;
        TranslationService = translationService;
    }

    [HttpGet]
    public ActionResult Index(string messageKey = "")
    {
        try
        {
            var viewModel = new SystemMessagesOverviewViewModel();

            // The key is translated here, so callers pass a key such as
            // "SystemMessagesSuccessfullyDeletedAll" rather than display text.
            return !string.IsNullOrEmpty(messageKey)
                ? View("Index", viewModel).WithSuccess(TranslationService.Translate(messageKey))
                : View("Index", viewModel);
        }
        catch (Exception exception)
        {
            return View("Index").WithFailure(TranslationService, exception);
        }
    }


    [HttpPost]
    public async Task<IActionResult> DeleteAllSystemMessages()
    {
        try
        {
            await SystemMessagesService.DeleteSystemMessages();
            // Redirecting after the POST shows the success alert on a fresh GET of Index.
            return RedirectToAction("Index", "SystemMessagesOverview",
                new { messageKey = "SystemMessagesSuccessfullyDeletedAll" });
        }
        catch (Exception exception)
        {
            // Index is called directly rather than through a redirect, so the failure alert is
            // added to the page returned by this POST.
            return Index().WithFailure(TranslationService, exception);
        }
    }

    public async Task<IActionResult> DataForGrid(
            [DataSourceRequest] DataSourceRequest request)
    {
        SystemMessagesOverviewViewModel model = await GetSystemMessagesViewModel();
        // The whole list is built first, so each grid request maps every message before the
        // request's operations are applied.
        DataSourceResult values = await model.SystemMessages.ToDataSourceResultAsync(request);
        return Json(values);
    }

    public async Task<SystemMessagesOverviewViewModel> GetSystemMessagesViewModel()
    {
        List<SystemMessage> systemMessages = await SystemMessagesService.GetSystemMessages();

        var model = new SystemMessagesOverviewViewModel();

        foreach (SystemMessage systemMessage in systemMessages)
        {
            SystemMessageViewModel systemMessageViewModel = SystemMessageViewModel.ToViewModel(systemMessage, TranslationService);
            model.SystemMessages.Add(systemMessageViewModel);
        }

        return model;
    }
}
