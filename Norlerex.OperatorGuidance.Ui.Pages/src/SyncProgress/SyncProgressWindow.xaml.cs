using System.Windows;
using MahApps.Metro.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.SyncProgress
{
    public partial class SyncProgressWindow : MetroWindow
    {
        private readonly SyncProgressWindowViewModel ViewModel;

        public SyncProgressWindow(SyncProgressWindowViewModel viewModel)
        {
            ViewModel = viewModel;
            DataContext = viewModel;
            // Events of the sync arrive on other threads.
            viewModel.CloseAction = () => Dispatcher.BeginInvoke(Close);
            InitializeComponent();
            ContentRendered += async (sender, e) => await ViewModel.Sync();
        }

        private void Close_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
