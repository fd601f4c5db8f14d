/*
 * Hosts the update notification. It wires the view model's CloseAction to Close and lets the
 * caller pass the update result through SetUpdateResult, which must happen before the user
 * triggers a command, because the commands read UpdateResult.
 */
using Norlerex.Update.Client.Model;
using MahApps.Metro.Controls;

namespace Norlerex.DrariNo.Integration.Views.UpdateNotification
{
    public partial class VersionNotificationWindow : MetroWindow
    {
        private readonly VersionNotificationViewModel ViewModel;

        public VersionNotificationWindow(VersionNotificationViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
            viewModel.CloseAction = Close;

            ViewModel = viewModel;
        }

        public void SetUpdateResult(UpdateResult result)
        {
            ViewModel.UpdateResult = result;
        }
    }
}
