using MahApps.Metro.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.UpdateNotification
{
    public partial class VersionNotificationWindow : MetroWindow
    {
        public VersionNotificationWindow(VersionNotificationViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.CloseAction = Close;
        }
    }
}
