/*
 * Handles uploading a software update package and starting the update. Index shows the "Updating"
 * view while an update runs; otherwise it shows the upload form, with a flag that depends on
 * module activation. Uploads arrive at StoreFilesOnDevice in one of two ways. Without metadata,
 * Save writes the whole file at once. With metadata, each chunk is appended to the file, and chunk
 * 0 first deletes the old file. Every upload and UpdateNow use one fixed path, App_Data/Update.zip
 * under the web root, so the upload must finish before UpdateNow, which checks the file exists and
 * hands its path to the update service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

using Norlerex.Mvc.Core.Extensions.Alerts;

using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Settings.Update;
using Norlerex.Pks.Services.Hardware.Settings.Update.Model;
using Norlerex.Pks.Services.Infrastructure.JsonConverters;

using Norlerex.Pks.Website.Areas.Settings.Update.Model;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Core.Internationalisation.Language;

using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

using FileResult = Norlerex.Pks.Website.Areas.Settings.Update.Model.FileResult;

namespace Norlerex.Pks.Website.Areas.Settings.Update
{
    public sealed class UpdateController : SettingsBaseController
    {
        private readonly IActivatableModulesService ActivatableModules;
        private readonly IWebHostEnvironment HostingEnvironment;
        private readonly ITranslationService TranslationService;
        private readonly ISoftwareUpdateService SoftwareUpdateService;

        public UpdateController(IActivatableModulesService activatableModules, IWebHostEnvironment hostingEnvironment,
            ITranslationService translationService, ISoftwareUpdateService softwareUpdateService)
        {
            ActivatableModules = activatableModules;
            HostingEnvironment = hostingEnvironment;
            TranslationService = translationService;
            SoftwareUpdateService = softwareUpdateService;
        }

        public async Task<ActionResult> Index()
        {
            var viewModel = new UpdateViewModel();
            // A fresh GUID is made on every page load and handed to the page, which sends it back
            // as clientId on upload requests.
            viewModel.ClientId = Guid.NewGuid().ToString();
            var softwareUpdateStatus = await SoftwareUpdateService.GetSoftwareUpdate();

            // While an update is in progress the form is not offered at all, and the "Updating"
            // view is rendered without a model.
            if (softwareUpdateStatus.IsUpdating)
            {
                return View("Updating");
            }

            viewModel.IsUpdateUnlocked = await IsActivated();
            return View("Index", viewModel);
        }

        /// <summary>
        /// A null metaData means a plain, non-chunked upload, so the whole request is passed to
        /// Save.
        /// </summary>
        public async Task<ActionResult> StoreFilesOnDevice(IEnumerable<IFormFile> files, string metaData, string clientId)
        {
            if (metaData == null)
            {
                return await Save(files, clientId);
            }

            var ms = new MemoryStream(Encoding.UTF8.GetBytes(metaData));
            ChunkMetaData chunkData;

            using (var sr = new System.IO.StreamReader(ms))
            {
                // The metadata string is JSON; it is wrapped in a UTF-8 memory stream so the async
                // deserializer can read it with the shared converter options.
                chunkData = await JsonSerializer.DeserializeAsync<ChunkMetaData>(sr.BaseStream, JsonConverterProvider.JsonSerializerOptions);
            }

            // With no files the request writes nothing but still answers with the progress result
            // built from the metadata.
            if (files != null)
            {
                var theFileList = files.ToList();

                if (theFileList.Count != 1) { return Content("Invalid File Count"); }

                var path = GetFilePathForClient();
                var fileToUpdate = theFileList[0];
                // The first chunk removes any file left by an earlier upload, so the chunks that
                // follow are appended to an empty file. File.Delete does nothing when the file is
                // missing.
                if (chunkData.ChunkIndex == 0)
                {
                    System.IO.File.Delete(path);
                }
                AppendToFile(path, fileToUpdate);
            }

            // Marks the upload finished once the current chunk is the last one. With TotalChunks
            // 4, chunk index 3 gives 4 - 1 <= 3, which is true, while index 2 gives false.
            var fileBlob = new FileResult
            {
                uploaded = chunkData.TotalChunks - 1 <= chunkData.ChunkIndex,
                fileUid = chunkData.UploadUid,
            };

            return Json(fileBlob);
        }

        /// <summary>
        /// FileMode.Create truncates or creates the file, so a non-chunked upload always replaces
        /// the previous package. The empty content result is the success answer.
        /// </summary>
        public async Task<ActionResult> Save(IEnumerable<IFormFile> files, string clientId)
        {
            if (files != null)
            {
                var theFileList = files.ToList();

                if (theFileList.Count != 1) { return Content("Invalid File Count"); }

                var physicalPath = GetFilePathForClient();
                var fileToUpdate = theFileList[0];

                using (var stream = new FileStream(physicalPath, FileMode.Create))
                {
                    await fileToUpdate.CopyToAsync(stream);
                }
            }

            return Content("");
        }

        /// <summary>
        /// FileMode.Append creates the file if it does not exist and positions writes at its end,
        /// so chunks must arrive in index order to rebuild the package.
        /// </summary>
        public void AppendToFile(string fullPath, IFormFile content)
        {
            using (var stream = new FileStream(fullPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            {
                content.CopyTo(stream);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> UpdateNow(UpdateViewModel viewModel)
        {
            try
            {
                if (!ModelState.IsValid)
                {
                    // An invalid model shows the form again with a failure alert that has an empty
                    // message.
                    return View("Index", viewModel).WithFailure("");
                }

                var filePath = GetFilePathForClient();
                // Without a previously uploaded package there is nothing to install, so a
                // translated failure is shown instead.
                if (!System.IO.File.Exists(filePath)) return View("Index", viewModel).WithFailure(TranslationService.Translate("UpdateFileDoesNotExist"));

                var softwareUpdate = new SoftwareUpdate() { FileName = filePath };

                // Saving the update record with the package path is what triggers the update; the
                // "Updating" view then replaces the form.
                await SoftwareUpdateService.SaveSoftwareUpdate(softwareUpdate);

                return View("Updating");
            }
            catch (FileLoadException)
            {
                return View("Index", viewModel).WithFailure(TranslationService.Translate("InvalidUpdateFile"));
            }
            catch (Exception e)
            {
                return View("Index", viewModel).WithFailure(TranslationService, e);
            }
        }

        private async Task<bool> IsActivated()
        {
            // The update is unlocked only when the "updateSingle" module is activated; in every
            // other case the result is false.
            bool isActivatedOneTime = await ActivatableModules.IsActivated("updateSingle");
            if (isActivatedOneTime) return true;

            return false;
        }

        /// <summary>
        /// Makes sure App_Data exists under WebRootPath before returning the path, so callers can
        /// open a FileStream on it without a missing-directory error.
        /// </summary>
        private string GetFilePathForClient()
        {
            var updateFolder = Path.Combine(HostingEnvironment.WebRootPath, "App_Data");

            if (!Directory.Exists(updateFolder))
            {
                Directory.CreateDirectory(updateFolder);
            }

            return Path.Combine(HostingEnvironment.WebRootPath, "App_Data", "Update.zip");
        }
    }
}
