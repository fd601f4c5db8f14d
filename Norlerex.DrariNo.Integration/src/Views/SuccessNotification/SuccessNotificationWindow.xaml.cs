/*
 * Hosts the success dialog and gives its view model the window's Close method, so the view model
 * can close it.
 */
using MahApps.Metro.Controls;

namespace Norlerex.DrariNo.Integration.Views.SuccessNotification
{
    public partial class SuccessNotificationWindow : MetroWindow
    {
        public SuccessNotificationWindow(SuccessNotificationWindowViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
            viewModel.CloseAction = Close;
        }
    }
}
