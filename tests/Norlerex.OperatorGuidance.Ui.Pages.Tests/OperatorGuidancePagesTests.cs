using System;
using System.IO;
using System.Linq;
using Moq;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Base.Crosscutting.Version;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Core.Internationalisation.Language.TranslationService;
using Norlerex.License.Core.Services.Activation;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm;
using Norlerex.License.Core.Services.Persistence;
using Norlerex.License.Model;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;
using Norlerex.License.Wpf.Controls.License.Activation;
using Norlerex.License.Wpf.Resources;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Data.Barcodes;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using Norlerex.OperatorGuidance.Services.Logic.Plugin;
using Norlerex.OperatorGuidance.Ui.Infrastructure.Events;
using Norlerex.OperatorGuidance.Ui.Infrastructure.Settings;
using Norlerex.OperatorGuidance.Ui.Pages.BarCodeSetup.Edit;
using Norlerex.OperatorGuidance.Ui.Pages.ConfigureComponents;
using Norlerex.OperatorGuidance.Ui.Pages.ConfigureComponents.EditComponent;
using Norlerex.OperatorGuidance.Ui.Pages.Demo;
using Norlerex.OperatorGuidance.Ui.Pages.MainWindow;
using Norlerex.OperatorGuidance.Ui.Pages.StartProcess.ByPlugin;
using Norlerex.OperatorGuidance.Ui.Pages.SyncProgress;
using Norlerex.OperatorGuidance.Ui.Pages.UpdateNotification;
using Norlerex.OperatorGuidance.Ui.Resources;
using Norlerex.Update.Client.Check;
using Norlerex.Update.Client.Model;
using Norlerex.Wpf.Standard.Services.File.Open;
using Xunit;

namespace Norlerex.OperatorGuidance.Ui.Pages.Tests
{
    /// <summary>The pages' view models joined as the program's composition root joins them.</summary>
    public class OperatorGuidancePagesTests : IDisposable
    {
        private readonly string Folder = Path.Combine(Path.GetTempPath(), "og-pages-" + Guid.NewGuid().ToString("N"));
        private readonly UserConfiguration Configuration;
        private readonly ITranslationService Translation;
        private readonly Mock<IEventPublisher> Publisher = new Mock<IEventPublisher>();
        private readonly DataSets DataSets = new DataSets();

        public OperatorGuidancePagesTests()
        {
            Directory.CreateDirectory(Folder);
            Configuration = new UserConfiguration(Path.Combine(Folder, "UserConfiguration.json"));
            // The languages as DependencyResolver.RegisterLanguagesAsync loads them.
            var translation = new DefaultTranslationService(LanguageLoadOptions.FromAllAssemblies, () => AppResources.LanguageFile,
                () => new AssemblyDefinitions().Translations, () => LicenseWpfResources.LicenseWpfLanguage);
            translation.ChangeLanguage("en");
            Translation = translation;
        }

        public void Dispose() => Directory.Delete(Folder, true);

        private BuildableComponent AddComponent(string code)
        {
            var component = new BuildableComponent { Name = "Housing " + code, ComponentCode = code };
            DataSets.AllComponents.Add(component);
            return component;
        }

        private StartProcessByPlugin ByPlugin() =>
            new StartProcessByPlugin(new PluginCaller(new PluginExecution(), new PluginExecutionWithOutput(), new EnvironmentConfiguration()), Translation, DataSets);

        [System.Runtime.InteropServices.DllImport("libc", SetLastError = true)]
        private static extern int chmod(string path, int mode);

        [Fact]
        public void The_SelectProduct_plugin_names_the_component_of_a_serial_number()
        {
            var plugin = Path.Combine(PluginExecutionBase.PluginFolder, "SelectProduct.bat");
            Directory.CreateDirectory(PluginExecutionBase.PluginFolder);
            File.WriteAllText(plugin, "#!/bin/sh\n[ \"$1\" = \"SN-1\" ] && echo h-2\n");
            // libc's chmod, not a chmod process: Mono may return from WaitForExit early while other tests start processes.
            Assert.Equal(0, chmod(plugin, 0x1ED));
            AddComponent("H-1");
            var component = AddComponent("H-2");

            try
            {
                var found = ByPlugin().ByPlugin("SN-1");
                var unknown = ByPlugin().ByPlugin("SN-2");

                Assert.Equal((component.BuildableComponentsId, string.Empty), (found.ComponentId.Value, found.ErrorMessage));
                Assert.Equal((null, "The plugin gave no product code."), (unknown.ComponentId, unknown.ErrorMessage));
            }
            finally
            {
                Directory.Delete(PluginExecutionBase.PluginFolder, true);
            }
        }

        [Fact]
        public void A_barcode_set_up_from_an_example_matches_serial_numbers_with_its_unused_digits_as_wildcards()
        {
            var first = AddComponent("H-1");
            var second = AddComponent("H-2");
            var editor = new EditBarCodeViewModel();
            foreach (var (component, priority) in new[] { (second, 20), (first, 10) })
            {
                var barcode = new BarcodeConfiguration { OriginalBarcode = "AB-123", BuildableComponentId = component.BuildableComponentsId, Priority = priority };
                editor.Edit(barcode);
                editor.TakeDigitsFromBarcode();
                editor.Digits.Skip(3).ToList().ForEach(d => d.IsUsed = false);
                DataSets.AllBarcodes.Add(barcode);
            }
            var setup = new StartProcessBySetup(Translation, DataSets);

            var found = setup.BySetup("ab-999");
            var unknown = setup.BySetup("AC-123");

            Assert.Equal((first.BuildableComponentsId, string.Empty), (found.ComponentId.Value, found.ErrorMessage));
            Assert.Equal((null, "No barcode setup matches AC-123."), (unknown.ComponentId, unknown.ErrorMessage));
        }

        [Fact]
        public void Configured_components_are_saved_to_the_database_file_and_load_again()
        {
            Configuration.DatabasePathWithFileName = Path.Combine(Folder, "data", "OperatorGuidance.json");
            var loader = new DataSetsLoader(DataSets, Configuration);
            var page = new ConfigureComponentsPageViewModel(DataSets, loader, new EditComponentControlViewModel(Mock.Of<IOpenFileDialogService>()));
            var closed = 0;
            page.CloseAction = () => closed++;

            page.Add(null);
            page.EditComponentControlViewModel.Component.Name = "Housing";
            page.EditComponentControlViewModel.Component.ComponentCode = "H/1";
            page.Save(null);
            var refusedWithInvalidCode = !File.Exists(Configuration.DatabasePathWithFileName) && closed == 0;
            page.EditComponentControlViewModel.Component.ComponentCode = "H-1";
            page.Save(null);
            var loaded = new DataSets();
            new DataSetsLoader(loaded, Configuration).Load();

            Assert.True(refusedWithInvalidCode);
            Assert.Equal(1, closed);
            Assert.Equal((DataSets.AllComponents[0].BuildableComponentsId, "Housing", "H-1"),
                (loaded.AllComponents[0].BuildableComponentsId, loaded.AllComponents[0].Name, loaded.AllComponents[0].ComponentCode));
        }

        [Fact]
        public void Licence_activation_refuses_a_wrong_unlock_key_and_offers_the_demo()
        {
            AppLicence stored = null;
            var persistence = new Mock<ILicencePersistence>();
            persistence.Setup(c => c.FindOrDefault(It.IsAny<AppFeature>())).Returns(() => stored);
            persistence.Setup(c => c.AddOrUpdate(It.IsAny<AppLicence>())).Callback<AppLicence>(c => stored = c);
            var helper = new DefaultActivationHelper(new EzmLicenceService(new EzmV1LicenseAlgorithm()), new EzmLicenseOrderSerialisationService(),
                persistence.Object, new AppFeature(11, "Operator Guidance", "136320"));
            var activation = new LicenceActivationViewModel(helper, Translation, null, null) { HasADemoVersion = true };
            var demoChosen = false;
            var closed = false;
            activation.DemoAction = () => demoChosen = true;
            activation.CloseAction = () => closed = true;

            activation.UnlockKey = "AAAAAAAA-BBBBBBBB-CCCCCCCC-DDDDDDDD-EEEEEEEE";
            activation.Activate(null);
            activation.DemoCommand.Execute(null);

            Assert.False(string.IsNullOrEmpty(activation.RequestKey));
            Assert.Equal("The unlock key is not valid.", activation.ErrorText);
            Assert.False(helper.IsValidLicence());
            Assert.Equal((false, true), (closed, demoChosen));
        }

        [Fact]
        public void The_sync_window_closes_itself_only_after_a_sync_without_error()
        {
            var syncWindow = new SyncProgressWindowViewModel(null, Translation);
            var closed = 0;
            syncWindow.CloseAction = () => closed++;

            syncWindow.HandleEvent(new SyncInformation { TotalBytesToTransfer = 4, BytesAlreadyTransfered = 1 });
            var progress = syncWindow.ProgressInPercent;
            syncWindow.HandleEvent(new SyncInformation { SyncFinished = true, SyncError = true, SyncErrorFilePath = "//server/guide.pptx\n" });
            syncWindow.HandleEvent(new SyncInformation { SyncFinished = true });
            var closedAfterError = closed;
            syncWindow.ErrorText = string.Empty;
            syncWindow.HandleEvent(new SyncInformation { SyncFinished = true });

            Assert.Equal(25, progress);
            Assert.Equal((0, 1), (closedAfterError, closed));
        }

        [Fact]
        public void The_command_bar_opens_pages_only_once_the_licence_check_has_passed()
        {
            var mainWindow = new DefaultMainWindowViewModel(Publisher.Object, Mock.Of<IUpdateChecker>(), Configuration, Mock.Of<IDateTimeProvider>(), new VersionInfo());
            var commands = new[] { mainWindow.StartProcessCommand, mainWindow.ConfigureComponentsCommand, mainWindow.BarcodeSetupCommand };
            var before = commands.Select(c => c.CanExecute(null)).ToArray();

            mainWindow.LicenceCheckPassed = true;

            Assert.Equal(new[] { false, false, false }, before);
            Assert.All(commands, c => Assert.True(c.CanExecute(null)));
        }

        [Fact]
        public void Update_later_postpones_the_next_update_check_by_the_chosen_days()
        {
            var now = new DateTime(2026, 12, 13);
            var clock = Mock.Of<IDateTimeProvider>(c => c.CurrentDateTime == now);
            var notification = new VersionNotificationViewModel(new UpdateResult { NewestVersionNumber = "2.0.0" }, Configuration, clock) { SelectedDays = 10 };
            var checker = new Mock<IUpdateChecker>();
            var mainWindow = new DefaultMainWindowViewModel(Publisher.Object, checker.Object, Configuration, Mock.Of<IDateTimeProvider>(c => c.CurrentDateTime == now.AddDays(9)),
                new VersionInfo { ProductName = "OperatorGuidance", Version = "1.0.0" });

            notification.UpdateLater(null);
            mainWindow.Notify();

            Assert.Equal((now, "2.0.0", 10), (Configuration.VersionLastCheckDate, Configuration.VersionLastCheckedVersion, Configuration.VersionIntervalToSkipForNextCheck));
            checker.Verify(c => c.GetStatus(), Times.Never);
        }
    }
}
