using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Base.Crosscutting.Version;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Ui.Infrastructure.Events;
using Norlerex.OperatorGuidance.Ui.Pages.BarCodeSetup;
using Norlerex.OperatorGuidance.Ui.Pages.ConfigureComponents;
using Norlerex.OperatorGuidance.Ui.Pages.StartProcess.ByPlugin;
using Norlerex.Update.Client.Check;
using Norlerex.Wpf.Standard.Base.ViewModel;

namespace Norlerex.OperatorGuidance.Ui.Pages.MainWindow
{
    /// <summary>
    /// The main window's title and command bar, and the update check that runs once the window is
    /// shown.
    /// </summary>
    public class DefaultMainWindowViewModel : ViewModelBase
    {
        private readonly IEventPublisher EventPublisher;
        private readonly IUpdateChecker UpdateChecker;
        private readonly IUserConfiguration UserConfiguration;
        private readonly IDateTimeProvider DateTimeProvider;

        public DefaultMainWindowViewModel(IEventPublisher eventPublisher, IUpdateChecker updateChecker, IUserConfiguration userConfiguration,
            IDateTimeProvider dateTimeProvider, IVersionInfo versionInfo)
        {
            EventPublisher = eventPublisher;
            UpdateChecker = updateChecker;
            UserConfiguration = userConfiguration;
            DateTimeProvider = dateTimeProvider;
            Title = $"{versionInfo.ProductName} {versionInfo.Version}";
            StartProcessCommand = new RelayCommand(_ => EventPublisher.Publish(new OpenWindowRequest(typeof(StartProcessPageByPlugin))), _ => LicenceCheckPassed);
            ConfigureComponentsCommand = new RelayCommand(_ => EventPublisher.Publish(new OpenWindowRequest(typeof(ConfigureComponentsPage))), _ => LicenceCheckPassed);
            BarcodeSetupCommand = new RelayCommand(_ => EventPublisher.Publish(new OpenWindowRequest(typeof(BarcodeSetupPage))), _ => LicenceCheckPassed);
        }

        public string Title { get; }

        /// <summary>Set by the main window once its licence check has passed (licence or demo).</summary>
        public bool LicenceCheckPassed { get; set; }

        public ICommand StartProcessCommand { get; }
        public ICommand ConfigureComponentsCommand { get; }
        public ICommand BarcodeSetupCommand { get; }

        /// <summary>
        /// Asks the update server in the background, unless the user chose to wait longer, and
        /// announces a newer version. A failed check stays silent.
        /// </summary>
        public void Notify()
        {
            if (DateTimeProvider.CurrentDateTime < UserConfiguration.VersionLastCheckDate.AddDays(UserConfiguration.VersionIntervalToSkipForNextCheck)) return;

            Task.Run(() =>
            {
                try
                {
                    var result = UpdateChecker.GetStatus();
                    if (result != null && result.HasNewerVersion) EventPublisher.Publish(new UpdateAvailableEvent { UpdateResult = result });
                }
                catch
                {
                }
            });
        }
    }
}
