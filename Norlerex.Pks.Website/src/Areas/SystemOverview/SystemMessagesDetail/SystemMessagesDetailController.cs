/*
 * Shows the detail page for one system message: Index fetches the message by id from the system
 * messages service, maps it with SystemMessageViewModel.ToViewModel and renders the Index view.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Pks.Website.Areas.SystemOverview.SystemMessagesOverview;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Core.Internationalisation.Language;

namespace Norlerex.Pks.Website.Areas.SystemOverview.SystemMessagesDetail
{
    public sealed class SystemMessagesDetailController : SystemOverviewBaseController
    {
        private readonly ISystemMessagesService SystemMessagesService;
       
        private readonly ITranslationService TranslationService;

        public SystemMessagesDetailController(
            ISystemMessagesService systemMessagesService,
            ITranslationService translationService)
        {
            SystemMessagesService = systemMessagesService;
            TranslationService = translationService;
        }

        /// <summary>
        /// messageId is bound from the request; the detail link on the overview page supplies it
        /// under this exact name.
        /// </summary>
        public async Task<IActionResult> Index(int messageId)
        {
            try
            {
                SystemMessage message = await SystemMessagesService.GetSystemMessage(messageId);
                var systemMessageViewModel = Infrastructure.SystemMessageViewModel.ToViewModel(message, TranslationService);
                return View("Index", systemMessageViewModel);
            }
            catch (Exception e)
            {
                // If fetching or mapping throws, the view gets a blank model (id 0, null texts)
                // together with a failure alert built from the exception.
                return View("Index", new Infrastructure.SystemMessageViewModel()).WithFailure(TranslationService, e);
            }
        }
    }
}
