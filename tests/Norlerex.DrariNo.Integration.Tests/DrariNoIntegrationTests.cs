using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Moq;
using Norlerex.Core.Base;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Core.Internationalisation.Language.Infrastructure;
using Norlerex.Core.Internationalisation.Language.TranslationService;
using Norlerex.DrariNo.Integration.Infrastructure.Configuration;
using Norlerex.DrariNo.Integration.Infrastructure.Mailing;
using Norlerex.DrariNo.Integration.Infrastructure.Registry;
using Norlerex.DrariNo.Integration.Infrastructure.Startup.Steps;
using Norlerex.DrariNo.Integration.Payload.Algorithm;
using Norlerex.DrariNo.Integration.Views.LicenceActivation;
using Norlerex.DrariNo.Integration.Views.UpdateNotification;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm;
using Norlerex.License.Core.Services.Persistence;
using Norlerex.License.Model;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;
using Norlerex.Update.Client.Model;
using Xunit;

namespace Norlerex.DrariNo.Integration.Tests
{
    public class DrariNoIntegrationTests : IDisposable
    {
        private readonly string Folder = Path.Combine(Path.GetTempPath(), "drarino-" + Guid.NewGuid().ToString("N"));
        private readonly ITranslationService Translation;

        public DrariNoIntegrationTests()
        {
            Directory.CreateDirectory(Folder);
            // The languages as the composition root loads them.
            var sheets = new ExcelTranslationSheets(LanguageLoadOptions.OnlyFileSystem);
            sheets.Add(ResourceReader.GetBytes("Norlerex.DrariNo.Integration.Properties.Language.xlsx", typeof(ZipAlgorithm).Assembly));
            sheets.Add(new AssemblyDefinitions().Translations);
            var translation = new DefaultTranslationService(new LanguageCache(sheets));
            translation.ChangeLanguage("en");
            Translation = translation;
        }

        public void Dispose() => Directory.Delete(Folder, true);

        [Fact]
        public async Task The_payload_archive_is_extracted_into_the_chosen_folder_with_its_subfolders()
        {
            var archive = new MemoryStream();
            using (var zip = new ZipArchive(archive, ZipArchiveMode.Create, true))
            {
                zip.CreateEntry("Library/");
                using (var writer = new StreamWriter(zip.CreateEntry("Library/Blocks/FB_Drive.xml").Open())) writer.Write("<block/>");
                using (var writer = new StreamWriter(zip.CreateEntry("ReadMe.txt").Open())) writer.Write("read me");
            }
            var progress = new List<bool>();
            var algorithm = new ZipAlgorithm { Payload = archive.ToArray() };
            algorithm.SetProgressFunction(progress.Add);

            var extracted = await algorithm.ExtractPayload(Folder);
            var placeholderExtracted = await new ZipAlgorithm().ExtractPayload(Path.Combine(Folder, "empty"));

            Assert.True(extracted && placeholderExtracted);
            Assert.Equal("<block/>", File.ReadAllText(Path.Combine(Folder, "Library", "Blocks", "FB_Drive.xml")));
            Assert.Equal("read me", File.ReadAllText(Path.Combine(Folder, "ReadMe.txt")));
            Assert.Equal(new[] { true, false }, progress);
        }

        [Fact]
        public void The_first_start_creates_the_request_key_and_activation_refuses_a_wrong_unlock_key()
        {
            AppLicence stored = null;
            var persistence = new Mock<ILicencePersistence>();
            persistence.Setup(c => c.FindOrDefault(It.IsAny<AppFeature>())).Returns(() => stored);
            persistence.Setup(c => c.AddOrUpdate(It.IsAny<AppLicence>())).Callback<AppLicence>(c => stored = c);
            var helper = new ActivationHelper(new EzmLicenceService(new EzmV1LicenseAlgorithm()), new EzmLicenseOrderSerialisationService(), persistence.Object);
            var firstStart = new LicenceGenerateRequestKeyAtFirstStartup(helper);

            firstStart.Execute();
            var requestKey = helper.CurrentStoredRequestKey;
            firstStart.Execute();
            var activation = new LicenceActivationViewModel(Translation, helper, null, null, Mock.Of<IMailService>());
            var noMailProgram = activation.ErrorText;
            var closed = false;
            activation.CloseAction = () => closed = true;
            activation.SerialPart1 = activation.SerialPart2 = activation.SerialPart3 = activation.SerialPart4 = activation.SerialPart5 = "ABCDEFGH";
            activation.ActivateCommand.Execute(null);

            Assert.Equal(requestKey, helper.CurrentStoredRequestKey);
            Assert.Equal("No mail program is set up on this computer.", noMailProgram);
            Assert.Equal("The unlock key is not valid.", activation.ErrorText);
            Assert.False(closed || helper.IsValidLicence());
        }

        [Fact]
        public void Update_later_stores_the_check_with_the_chosen_days_in_the_users_registry_key()
        {
            var values = new Dictionary<string, string>();
            var registry = new Mock<IRegistryService>();
            registry.Setup(c => c.WriteStringValue("HKEY_CURRENT_USER", @"Software\Norlerex\DrariNo Integration", It.IsAny<string>(), It.IsAny<string>()))
                .Callback<string, string, string, string>((root, key, name, value) => values[name] = value);
            registry.Setup(c => c.ReadStringValue(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>()))
                .Returns<string, string, string, string>((root, key, name, fallback) => values.TryGetValue(name, out var value) ? value : fallback);
            var configuration = new UserConfiguration(registry.Object);
            var now = new DateTime(2026, 12, 13, 8, 0, 0);
            var notification = new VersionNotificationViewModel(Translation, configuration, Mock.Of<IDateTimeProvider>(c => c.CurrentDateTime == now))
            {
                UpdateResult = new UpdateResult { NewestVersionNumber = "2.1.0" }, CloseAction = () => { }
            };

            notification.SelectedDaysViewModel = notification.DaysSelectable[2];
            notification.UpdateLater(null);

            Assert.Equal("Remind me in 30 days", notification.DaysSelectable[2].Display);
            Assert.Equal((now, "2.1.0", 30), (configuration.VersionLastCheckDate, configuration.VersionLastCheckedVersion, configuration.VersionIntervalToSkipForNextCheck));
        }
    }
}
