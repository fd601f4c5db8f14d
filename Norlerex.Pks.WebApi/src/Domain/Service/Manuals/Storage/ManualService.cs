/*
 * Builds the list of downloadable manuals by scanning the Manuals folder under the web root. Each
 * subfolder name is taken as a culture, and each file directly inside it becomes a Manual with a
 * download URL. URLs are built from the device's current IP address on plain HTTP port 8081. The
 * offered languages are fixed to German and English and do not depend on the folders found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Manuals.Model;
using Norlerex.Pks.Services.Hardware.Service.Manuals.Model;
using Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.Network;
using Microsoft.AspNetCore.Hosting;
using Manual = Norlerex.Pks.Services.Hardware.Service.Manuals.Model.Manual;

namespace Norlerex.Pks.WebApi.Domain.Service.Manuals.Storage
{
    public sealed class ManualService : IManualService
    {
        private readonly IWebHostEnvironment WebEnvironment;
        private readonly ITranslationService TranslationService;

        private const string ManualsFolder = "Manuals";
        
        public ManualService(IWebHostEnvironment webEnvironment, ITranslationService translationService)
        {
            WebEnvironment = webEnvironment;
            TranslationService = translationService;
        }

        public ManualCollection GetManualCollection()
        {
            var collection = new ManualCollection();

            collection.Manuals = LoadManualsFromFile();
            collection.AvailableLanguages = AddManualLanguages();

            return collection;
        }

        private IEnumerable<Manual> LoadManualsFromFile()
        {
            var manuals = new List<Manual>();
            
            var fullDir = Path.Combine(WebEnvironment.WebRootPath, ManualsFolder);
            var directory = new DirectoryInfo(fullDir);

            // Files placed directly in Manuals are ignored, and a folder with no subfolders yields
            // no manuals.
            var subDir = directory.GetDirectories();

            var baseUrl = CreateBaseUrl();
            
            foreach (var currentDir in subDir)
            {
                var directoryWithFiles = new DirectoryInfo(currentDir.FullName);
                // GetFiles is not recursive, so folders nested deeper are skipped.
                var files = directoryWithFiles.GetFiles();

                manuals.AddRange(files.Select(currentFile => new Manual
                {
                    Culture = currentDir.Name,
                    Description = currentFile.Name,
                    Url = new Uri(baseUrl?.ToString() + Path.Combine(ManualsFolder, currentDir.Name, currentFile.Name))
                }));
            }
            
            return manuals;
        }

        private static Uri CreateBaseUrl()
        {
            // The IP is read again on every call, so URLs follow the current network
            // configuration.
            var networkSettings = new CurrentNetworkSettings();
            var settings = networkSettings.GetCurrentSettings();

            var ip = settings.IpAddress;
            const string scheme = "http";
            const int port = 8081;
            
            var builder = new UriBuilder(scheme, ip, port);
            return builder.Uri;
        }

        private IEnumerable<ManualLanguage> AddManualLanguages()
        {
            var availableManualLanguages = new List<ManualLanguage>();
            
            // Because this list is fixed, a culture folder other than de or en still yields
            // manuals but gets no matching language entry.
            availableManualLanguages.Add(new ManualLanguage() {Culture = "de", Description = TranslationService.Translate("LanguageGerman")});
            availableManualLanguages.Add(new ManualLanguage() {Culture = "en", Description = TranslationService.Translate("LanguageEnglish")});
            
            return availableManualLanguages;
        }
    }
}
