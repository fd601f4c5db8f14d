/*
 * Main application window that runs the start-up sequence once its content has rendered. That
 * sequence checks the licence and shows an activation dialog if needed, then shows the sync
 * progress dialog. In production mode, when the licence passed, it then opens the start-process
 * page that the user configuration selects. Events asking for windows, process pages, update
 * notices, configurator close and manual start all end in OpenWindow, which owns, centres and
 * shows each window modally or modelessly. IsValidLicense is written at start-up and later gates
 * update notices. Errors surface as message boxes through the two Log overloads.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.License.Core.Services.Activation;
using Norlerex.License.Wpf.Controls.License.Activation;
using Norlerex.OperatorGuidance.Services;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic;
using Norlerex.OperatorGuidance.Services.Logic.AstOperations.AST12;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using Norlerex.OperatorGuidance.Ui.Pages.Process;
using Norlerex.OperatorGuidance.Ui.Pages.StartProcess.ByPlugin;
using Norlerex.OperatorGuidance.Ui.Pages.StartProcess.Manually;
using Norlerex.OperatorGuidance.Ui.Pages.SyncProgress;
using Norlerex.OperatorGuidance.Ui.Pages.UpdateNotification;
using Norlerex.OperatorGuidance.Ui.Infrastructure.Events;
using Norlerex.Update.Client.Model;
using MahApps.Metro.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.MainWindow
{
    // ReSharper disable once PartialTypeWithSinglePart
    public partial class DefaultMainWindow :
        MetroWindow,
        IEventConsumer<OpenWindowRequest>,
        IEventConsumer<OpenProcessPageRequest>,
        IErrorLogging,
        IEventConsumer<UpdateAvailableEvent>,
        IEventConsumer<ComponentConfiguratorClose>,
        IEventConsumer<StartProcessManuallyEvent>
    {
        /// <summary>
        /// Resolves every window and helper shown here, and receives the update result that
        /// ShowUpdateNotificationWindow registers.
        /// </summary>
        private readonly IDependencyResolver Resolver;
        private readonly DemoLicence DemoLicence;
        private readonly ITranslationService TranslationService;
        private readonly EnvironmentConfiguration EnvironmentConfiguration;
        private readonly IUserConfiguration UserConfiguration;
        /// <summary>
        /// Written only in OnContentRendered, from the check made before any activation dialog;
        /// until then it stays false.
        /// </summary>
        private bool IsValidLicense;
        private readonly DefaultMainWindowViewModel ViewModel;

        /// <summary>
        /// The demo option of the activation view model is wired before any activation dialog
        /// exists. The view model is set as DataContext before InitializeComponent, so XAML
        /// bindings see it from the start. The start-up sequence waits for ContentRendered so its
        /// dialogs have a rendered owner.
        /// </summary>
        public DefaultMainWindow(DefaultMainWindowViewModel mainWindowViewModel, IDependencyResolver resolver, ITranslationService translationService, 
            EnvironmentConfiguration environmentConfiguration, IUserConfiguration userConfiguration, LicenceActivationViewModel licenceActivationViewModel, DemoLicence demoLicence)
        {
            Resolver = resolver;
            TranslationService = translationService;
            EnvironmentConfiguration = environmentConfiguration;
            UserConfiguration = userConfiguration;
            DemoLicence = demoLicence;
            licenceActivationViewModel.HasADemoVersion = true;
            licenceActivationViewModel.DemoAction = DemoActionInvoked;
            DataContext = mainWindowViewModel;
            ViewModel = mainWindowViewModel;
            InitializeComponent();
            AdjustWindowSize();

            ContentRendered += OnContentRendered;
            Closing += DefaultMainWindow_Closing;
        }

        /// <summary>
        /// Closing this window stops the tunnel and then shuts down the whole application,
        /// including any owned or modeless windows.
        /// </summary>
        private void DefaultMainWindow_Closing(object sender, CancelEventArgs e)
        {
            SshTunnel.Stop();
            Application.Current.Shutdown();
        }

        private void AdjustWindowSize()
        {
        }

        /// <summary>
        /// Runs when demo is chosen in the activation dialog; closing the resolved window ends that
        /// dialog only if the resolver returns the instance ShowLicenseActivationWindow showed, and
        /// ProcessLicenseActivation then accepts the demo flag.
        /// </summary>
        private void DemoActionInvoked()
        {
            DemoLicence.IsDemoLicence = true;

            var activationWindow = Resolver.Resolve<LicenceActivationWindow>();
            activationWindow.Close();
        }

        private void OnContentRendered(object sender, EventArgs eventArgs)
        {
            ViewModel.Notify();

            // Checked before any dialog, so IsValidLicense reflects only a licence already valid
            // at start-up.
            IsValidLicense = Resolver.Resolve<IActivationHelper>().IsValidLicence();

            var licenseActivationIsSuccessful = ProcessLicenseActivation();
            ViewModel.LicenceCheckPassed = licenseActivationIsSuccessful;

            // Shown whatever the licence result; OpenWindow shows it modally, so the sequence
            // waits until it closes.
            ShowSyncProgressWindow();

            if (licenseActivationIsSuccessful && EnvironmentConfiguration.IsInProductionMode)
            {
                // These three selection modes use the manual start page; any other value of
                // ProductSelectionBy gets the plugin-driven page, and either page is shown
                // modally.
                if (UserConfiguration.ProductSelectionBy == ProductCodeGenerationBy.EppsServer ||
                    UserConfiguration.ProductSelectionBy == ProductCodeGenerationBy.DirectFromPdmEia ||
                    UserConfiguration.ProductSelectionBy == ProductCodeGenerationBy.EppsSequenceProduction)
                {
                    var startProcessManuallyPage = Resolver.Resolve<StartProcessPage>();
                    OpenWindow(startProcessManuallyPage, true);
                }
                else
                {
                    var page = Resolver.Resolve<StartProcessPageByPlugin>();
                    OpenWindow(page, true);
                }
            }
        }

        private void ShowSyncProgressWindow()
        {
            Opacity = 0.6;
            var syncProgressWindow = Resolver.Resolve<SyncProgressWindow>();
            OpenWindow(syncProgressWindow, true);
            Opacity = 1;
        }

        /// <summary>
        /// Returns true at once for a licence already valid or demo already chosen; otherwise it
        /// blocks on the activation dialog and checks again, so an activation or demo choice made
        /// inside the dialog also counts.
        /// </summary>
        private bool ProcessLicenseActivation()
        {
            if (IsValidLicense)
            {
                return true;
            }

            if (DemoLicence.IsDemoLicence)
            {
                return true;
            }

            ShowLicenseActivationWindow();

            return Resolver.Resolve<IActivationHelper>().IsValidLicence() || DemoLicence.IsDemoLicence;
        }

        private void ShowLicenseActivationWindow()
        {
            Opacity = 0.6;
            var licenseActivationWindow = Resolver.Resolve<LicenceActivationWindow>();
            licenseActivationWindow.Owner = this;
            licenseActivationWindow.ShowDialog();
            Opacity = 1;
        }

        public void HandleEvent(OpenWindowRequest eventMessage)
        {
            // BeginInvoke queues the work on the UI dispatcher, so the window is resolved and
            // shown on the UI thread whatever thread raised the event, and this handler returns
            // before the window opens.
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                var window = Resolver.Resolve<Window>(eventMessage.TypeToShow);
                OpenWindow(window, eventMessage.OpenModalDialog);
            });
        }

        /// <summary>
        /// Not marshalled to the dispatcher; the page is started with component, serial number and
        /// slide, and shown modally only after Start completes.
        /// </summary>
        public async void HandleEvent(OpenProcessPageRequest eventMessage)
        {
            var window = Resolver.Resolve<ProcessPage>(typeof(ProcessPage));
            await window.Start(
                eventMessage.SelectedComponentId, 
                eventMessage.ComponentSerialNumber,
                eventMessage.GoToSlideNumber
            );

            OpenWindow(window, true);
        }

        private void ShowUpdateNotificationWindow(UpdateAvailableEvent eventMessage)
        {
            // Registered before the notification window is resolved so that window can receive it,
            // and registered even in production mode, where no window follows.
            Resolver.RegisterInstance(eventMessage.UpdateResult);

            if (EnvironmentConfiguration.IsInProductionMode)
            {
                return;
            }

            var window = Resolver.Resolve<VersionNotificationWindow>();
            OpenWindow(window, true);
        }

        public void HandleEvent(UpdateAvailableEvent eventMessage)
        {
            // IsValidLicense keeps the first start-up check, so notices are dropped before that
            // check runs and when start-up passed only through the dialog or demo mode.
            if (IsValidLicense == false)
            {
                return;
            }

            ShowUpdateNotificationWindow(eventMessage);
        }

        /// <summary>
        /// Every window is owned by and centred on this one; modal windows dim this window to 0.6
        /// opacity until ShowDialog returns and stay off the taskbar, modeless ones get a taskbar
        /// entry and Show returns at once.
        /// </summary>
        public void OpenWindow(Window window, bool modalDialog)
        {
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // For both start pages the main window is restored to normal state and activated, and
            // the page is forced to the foreground through Win32 before it is shown.
            if (window is StartProcessPageByPlugin)
            {
                BringIntoView();
                WindowState = WindowState.Normal;
                Activate();
                // Turning Topmost on and straight off raises the window above others without
                // leaving it pinned on top.
                window.Topmost = true;
                window.Topmost = false;
                window.Focus();
                WindowUtilities.ActivateWindow(window);
            }
            else if(window is StartProcessPage)
            {
                BringIntoView();
                WindowState = WindowState.Normal;
                Activate();
                window.Topmost = true;
                window.Topmost = false;
                window.Focus();
                WindowUtilities.ActivateWindow(window);
            }

            if (modalDialog)
            {
                Opacity = 0.6;
                window.ShowInTaskbar = false;
                // An exception from the dialog is shown through Log instead of propagating, and
                // opacity is restored afterwards.
                try
                {
                    window.ShowDialog();
                }
                catch (Exception ex)
                {
                    Log(ex);
                }

                Opacity = 1;
            }
            else
            {
                window.ShowInTaskbar = true;
                window.Show();
            }

            // For a modal window this runs after the dialog has closed; for a modeless one it
            // brings the newly shown window forward.
            window.BringIntoView();
            window.Activate();
            window.Topmost = true;
            window.Topmost = false;
            window.Focus();
        }

        /// <summary>
        /// Win32 helpers to bring a WPF window to the foreground even when another thread currently
        /// owns it.
        /// </summary>
        public static class WindowUtilities
        {
            [DllImport("user32.dll", SetLastError = true)]
            public static extern IntPtr SetForegroundWindow(IntPtr hWnd);

            [DllImport("user32.dll")]
            public static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId); 

            [DllImport("user32.dll")]
            public static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach); 

            [DllImport("user32.dll")]
            private static extern IntPtr GetForegroundWindow(); 

            public static void ActivateWindow(Window window)
            {
                // EnsureHandle creates the native handle even for a window not yet shown, as with
                // the start pages activated before their show.
                IntPtr handle = new WindowInteropHelper(window).EnsureHandle();

                uint foregroundThreadId = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
                uint windowThreadId = GetWindowThreadProcessId(handle, IntPtr.Zero);

                // Windows limits which threads may change the foreground window, so the foreground
                // thread's input is attached to the window's thread just for the
                // SetForegroundWindow call and detached again.
                if (foregroundThreadId != windowThreadId)
                {
                    AttachThreadInput(foregroundThreadId, windowThreadId, true);
                    SetForegroundWindow(handle);
                    AttachThreadInput(foregroundThreadId, windowThreadId, false);
                }
                else
                    SetForegroundWindow(handle);
            }
        }

        /// <summary>
        /// Shows only the exception message under the translated error heading; nothing is written
        /// to disk.
        /// </summary>
        public void Log(Exception e)
        {
            var headline = TranslationService.Translate("Error");
            MessageBox.Show(e.Message, headline, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void Log(Exception exception, string source)
        {
            // Matched case-insensitively; the translated text becomes the message box body and the
            // exception message its caption, and nothing is written to disk.
            if (exception.Message.Contains("Presentation (unknown member)", StringComparison.InvariantCultureIgnoreCase))
            {
                var headline = TranslationService.Translate("NoSuchSlide");
                MessageBox.Show(headline, exception.Message, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            
            // Each call overwrites a fixed file with the full exception text, stack trace
            // included; access and I/O failures while writing are ignored.
            var errorMessage = exception.ToString();
            try
            {
                File.WriteAllText("C:\\dog-error.txt", errorMessage);
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (IOException)
            {
            }

            // Ordinal, case-sensitive match; such exceptions are written to the file but not
            // shown.
            if (exception.Message.Contains("reference"))
            {
                return;
            }

            MessageBox.Show(exception.Message, source, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        
        /// <summary>
        /// Closing the component configurator and, below, a manual process start both run the modal
        /// sync progress dialog again.
        /// </summary>
        public void HandleEvent(ComponentConfiguratorClose eventMessage)
        {
            ShowSyncProgressWindow();
        }

        public void HandleEvent(StartProcessManuallyEvent eventMessage)
        {
            ShowSyncProgressWindow();
        }
    }
}
