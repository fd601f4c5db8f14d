using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.License.Wpf.Controls.License.Activation;
using Norlerex.OperatorGuidance.Services.Infrastructure;

namespace Norlerex.OperatorGuidance.Ui.Pages.Demo
{
    /// <summary>
    /// In demo use every process start waits: a window counts down the configured seconds
    /// (10 when none are set) before the process may begin.
    /// </summary>
    public class DemoModeService
    {
        private const int DefaultWaitTimeInSeconds = 10;
        private readonly DemoLicence DemoLicence;
        private readonly IUserConfiguration UserConfiguration;
        private readonly ITranslationService TranslationService;

        public DemoModeService(DemoLicence demoLicence, IUserConfiguration userConfiguration, ITranslationService translationService)
        {
            DemoLicence = demoLicence;
            UserConfiguration = userConfiguration;
            TranslationService = translationService;
        }

        public int WaitTimeInSeconds => UserConfiguration.DemoModeWaitTime ?? DefaultWaitTimeInSeconds;

        public void ShowWaitWindowIfInDemoMode()
        {
            if (!DemoLicence.IsDemoLicence) return;

            var remaining = WaitTimeInSeconds;
            var text = new TextBlock { Margin = new Thickness(20), FontSize = 20, Text = TranslationService.Translate("DemoModeWait", remaining) };
            var window = new Window { Content = text, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterScreen, ResizeMode = ResizeMode.NoResize, Topmost = true };
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += (sender, e) =>
            {
                remaining--;
                text.Text = TranslationService.Translate("DemoModeWait", remaining);
                if (remaining > 0) return;
                timer.Stop();
                window.Close();
            };
            // The wait cannot be cut short by closing the window.
            window.Closing += (sender, e) => e.Cancel = remaining > 0;
            timer.Start();
            window.ShowDialog();
        }
    }
}
