/*
 * Serves the backup page: it lists backup files, gives a Kendo grid the same list as JSON,
 * restores an uploaded file, and has the backup service create a new backup whose download link
 * comes back as a partial view. Download URLs from the service pass through TryToReplaceLocalhost
 * in Index and GetDownloadLink, but not in ReadBackupFiles. That method puts the server's local
 * address for this connection in place of the loopback text, and it follows the request's HTTPS
 * state for scheme and port. Page failures show as translated alerts through WithFailure, while
 * upload failures come back as plain text content.
 */
using System.Text.Json;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Service.Backup;
using Norlerex.Smart.Services.Infrastructure.Configuration;
using Norlerex.Smart.Services.Infrastructure.Exceptions;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Service.Backup
{
    public sealed class BackupController : ServiceBaseController
    {
        private readonly IBackupService BackupService;
        private readonly ITranslationService TranslationService;
        private readonly IConfigurationService ConfigurationService;

        public BackupController(IBackupService backupService, ITranslationService translationService, IConfigurationService configurationService)
        {
            BackupService = backupService;
            TranslationService = translationService;
            ConfigurationService = configurationService;
        }

        /// <summary>
        /// Builds the list with rewritten URLs; on any failure it renders the page with an empty
        /// list and a translated failure alert.
        /// </summary>
        public async Task<ActionResult> Index()
        {
            try
            {
                BackupPartsRequestedViewModel backupModel = await GetBackupPartsRequestedViewModel();
                return View("Index", backupModel);
            }
            catch (Exception e)
            {
                return View("Index", new BackupPartsRequestedViewModel()).WithFailure(TranslationService, e);
            }
        }

        /// <summary>
        /// Kendo applies the request's paging, sorting and filtering to the full list from the
        /// service; the URLs here are returned as the service gave them.
        /// </summary>
        public async Task<ActionResult> ReadBackupFiles([DataSourceRequest] DataSourceRequest request)
        {
            IEnumerable<Services.Hardware.Service.Backup.Model.BackupFile> services = await BackupService.GetAllAvailableBackupFiles();
            DataSourceResult result = services.ToDataSourceResult(request);
 
            // A fresh options object has no naming policy, so properties are written with their
            // declared names, not camel-cased; the case-insensitivity flag only affects reading
            // JSON.
            JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions() { PropertyNameCaseInsensitive = false };
            
            return Json(result, jsonSerializerOptions);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Upload([FromForm] IFormFile file)
        {
            try
            {
                using MemoryStream streamToSend = new();
                // The whole upload is buffered in memory and then Base64-encoded, which grows it
                // by a third: a 3,000,000-byte file becomes a 4,000,000-character string.
                file.CopyTo(streamToSend);
                // Path.GetFileName keeps only the last segment of the client-supplied name, e.g.
                // "dir/backup.zip" gives "backup.zip".
                Services.Hardware.Service.Backup.Model.RestorePartsRequested restoreRequest = new()
                {
                    BackupFileName = Path.GetFileName(file.FileName),
                    BackupFileBytesString = Convert.ToBase64String(streamToSend.ToArray())
                };

                await BackupService.RestoreBackup(restoreRequest);
                // Success returns an empty body, while both failure paths below return message
                // text as content with status 200.
                return new EmptyResult();
            }
            catch (GatewayFailedException e)
            {
                // Joins the gateway's description and each listed error with HTML breaks, e.g.
                // "Restore failed" with errors A and B gives "Restore failed<br/>A<br/>B".
                var message = e.Error?.Description + "<br/>" + string.Join("<br/>", e.Error.Errors);

                return Content(message);
            }
            catch (Exception e)
            {
                // The exception message is passed through the translation service, so a message
                // that is a translation key shows as translated text.
                return Content(TranslationService.Translate(e.Message));
            }
        }

        /// <summary>
        /// Rewrites each file's URL in place before handing the list to a new view model.
        /// </summary>
        private async Task<BackupPartsRequestedViewModel> GetBackupPartsRequestedViewModel()
        {
            BackupPartsRequestedViewModel backupModel = new();
            var allAvailableBackupFiles = await BackupService.GetAllAvailableBackupFiles();

            foreach (var availableBackupFile in allAvailableBackupFiles)
            {
                availableBackupFile.Url = TryToReplaceLocalhost(availableBackupFile.Url);
            }

            backupModel.AvailableBackupsList = allAvailableBackupFiles;
            return backupModel;
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> GetDownloadLink()
        {
            // With invalid model state this renders the full Index page instead of the partial.
            if (!ModelState.IsValid) return await Index();
            try
            {
                // ConfigureAwait(true) keeps the default continuation, the same as a plain await.
                var result = await BackupService.GenerateBackupFile().ConfigureAwait(true);
                var resultModel = BackupFileViewModel.ToViewModel(result);
                resultModel.Url = TryToReplaceLocalhost(resultModel.Url);

                return PartialView("_DownloadInfo", resultModel);
            }
            catch (Exception e)
            {
                // On failure the caller gets a redirect to Index carrying the alert, not the
                // partial view.
                return RedirectToAction("Index").WithFailure(TranslationService, e);
            }
        }

        private Uri TryToReplaceLocalhost(Uri givenUrl)
        {
            // Without an HttpContext, as outside a request, the URL is returned unchanged.
            if (HttpContext is null) return givenUrl;

            var localIp = HttpContext.Features.Get<Microsoft.AspNetCore.Http.Features.IHttpConnectionFeature>()?.LocalIpAddress;
            // An IPv4 address carried as IPv6 (::ffff:a.b.c.d) is unwrapped to a.b.c.d; with no
            // connection feature or no address the loopback text stays.
            string localIpAddress = (localIp != null && localIp.IsIPv4MappedToIPv6 ? localIp.MapToIPv4() : localIp)?.ToString() ?? "127.0.0.1";
            // Addresses shorter than 6 characters are replaced by the loopback address; an IPv6
            // address is put in brackets, as a URI host needs.
            if(localIpAddress.Length < 6) localIpAddress = "127.0.0.1";
            if (localIpAddress.Contains(':')) localIpAddress = "[" + localIpAddress + "]";

            string url = givenUrl.ToString();
            url = url.Replace("127.0.0.1", localIpAddress);

            string httpText = HttpContext.Request.IsHttps ? "https://" : "http://";
            url = url.Replace("http://", httpText);

            if (HttpContext.Request.IsHttps) url = url.Replace(ConfigurationService.ApiHttpPort.ToString(), ConfigurationService.ApiHttpsPort.ToString());
            return new Uri(url);
        }
    }
}
