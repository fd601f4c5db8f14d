/*
 * Shows one system message in detail. Index fetches the message by id, maps it with
 * SystemMessageViewModel.ToViewModel and renders it. Any exception from fetching or mapping
 * produces an empty view model with a translated failure alert.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Smart.Website.Areas.SystemOverview.Infrastructure;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.SystemOverview.SystemMessagesDetail;

public sealed class SystemMessagesDetailController : SystemOverviewBaseController
{
    private readonly ISystemMessagesService SystemMessagesService;
    private readonly ITranslationService TranslationService;

    public SystemMessagesDetailController(ISystemMessagesService systemMessagesService,
        ITranslationService translationService)
    {
        SystemMessagesService = systemMessagesService;
        TranslationService = translationService;
    }

    public async Task<IActionResult> Index(int messageId)
    {
        try
        {
            // messageId arrives from the overview grid's eye link, whose route value is filled in
            // per row.
            SystemMessage message = await SystemMessagesService.GetSystemMessage(messageId);

            SystemMessageViewModel systemMessageViewModel = SystemMessageViewModel.ToViewModel(message, TranslationService);

            return View("Index", systemMessageViewModel);
        }
        catch (Exception ex)
        {
            // An empty view model keeps the detail view renderable after a failure.
            return View("Index", new SystemMessageViewModel()).WithFailure(TranslationService, ex);
        }
    }
}
