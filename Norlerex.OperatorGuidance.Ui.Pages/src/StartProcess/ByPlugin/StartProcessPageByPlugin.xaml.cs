/*
 * Window code-behind that binds to the view model, lets the view model close it, and keeps
 * keyboard focus on the FocusMe input. Pressing Enter pushes the typed text into the view model
 * and then runs Start.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using MahApps.Metro.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.StartProcess.ByPlugin
{
    public partial class StartProcessPageByPlugin : MetroWindow
    {
        private readonly StartProcessPageByPluginViewModel ViewModel;

        public StartProcessPageByPlugin(StartProcessPageByPluginViewModel startProcessPageViewModel)
        {
            ViewModel = startProcessPageViewModel;
            DataContext = startProcessPageViewModel;
            startProcessPageViewModel.CloseAction = Close;
            InitializeComponent();
            FocusMe.Focus();
        }

        private void StartProcessPage_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Focus is set after a 100 ms delay on a worker thread and applied through the
            // Dispatcher, so the UI thread is not blocked while waiting.
            Task.Run(() =>
            {
                Thread.Sleep(100);
                this.Dispatcher.Invoke(() => FocusMe.Focus());
            });
        }

        private void FocusMe_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Forcing the binding update first makes the view model look up the serial number
                // from the current text before Start checks ErrorMessage.
                var bindingExpression = ((TextBox)sender).GetBindingExpression(TextBox.TextProperty);
                bindingExpression?.UpdateSource();
                ViewModel.Start(null);
            }
        }

        private void StartProcessPageByPlugin_OnActivated(object sender, System.EventArgs e)
        {
            FocusMe.Focus();
        }
    }
}
