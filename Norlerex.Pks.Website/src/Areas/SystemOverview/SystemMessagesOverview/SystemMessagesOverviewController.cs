/*
 * Runs the system messages list page. Index only redirects to DeviceStoredFiles, which loads the
 * messages, sorts them newest first and renders the list, with a translated success alert when a
 * message key is given. DeleteAllSystemMessages clears the messages through the service and then
 * redirects back with a key, so the success alert shows on a fresh GET of the list.
 */
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.SystemOverview.SystemMessagesOverview
{
    public sealed class SystemMessagesOverviewController : SystemOverviewBaseController
    {
        private readonly ISystemMessagesService SystemMessagesService;
        private readonly ITranslationService TranslationService;

        public SystemMessagesOverviewController(
            ISystemMessagesService systemMessagesService,
            ITranslationService translationService)
        {
            SystemMessagesService = systemMessagesService;
            TranslationService = translationService;
        }

        [HttpGet]
        public ActionResult Index()
        {
            return RedirectToAction(nameof(DeviceStoredFiles));
        }

        [HttpGet]
        public async Task<ActionResult> DeviceStoredFiles(string messageKey = "")
        {
            try
            {
                var model = await GetSystemMessagesViewModel();

                // An empty or missing messageKey renders the plain list; otherwise the key is
                // translated and shown as a success alert.
                return !string.IsNullOrEmpty(messageKey)
                    ? View(nameof(DeviceStoredFiles), model).WithSuccess(TranslationService.Translate(messageKey))
                    : View(nameof(DeviceStoredFiles), model);
            }
            catch (Exception e)
            {
                // On failure the view is rendered without a model, carrying only the failure
                // alert.
                return View(nameof(DeviceStoredFiles)).WithFailure(TranslationService, e);
            }
        }

        [HttpPost]
        public async Task<IActionResult> DeleteAllSystemMessages()
        {
            try
            {
                await SystemMessagesService.DeleteSystemMessages();
                // Redirecting after the POST means a browser refresh reloads the list instead of
                // repeating the delete.
                return RedirectToAction(
                    nameof(DeviceStoredFiles),
                    "SystemMessagesOverview",
                    new { messageKey = "SystemMessagesSuccessfullyDeletedAll" });
            }
            catch (Exception e)
            {
                // On failure the list is rendered directly with the failure alert added to
                // DeviceStoredFiles' result, so the user stays on the same page; the explicit view
                // name there keeps this POST action rendering the list view.
                return (await DeviceStoredFiles()).WithFailure(TranslationService, e);
            }
        }
        private async Task<SystemMessagesOverviewViewModel> GetSystemMessagesViewModel()
        {
            var systemMessages = await SystemMessagesService.GetSystemMessages();

            var model = new SystemMessagesOverviewViewModel();

            // Descending OccuredOn puts the newest message first.
            foreach (var systemMessage in systemMessages.OrderByDescending(x => x.OccuredOn))
            {
                model.SystemMessages.Add(Infrastructure.SystemMessageViewModel.ToViewModel(systemMessage, TranslationService));
            }

            return model;
        }
    }
}
