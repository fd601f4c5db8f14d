using MahApps.Metro.Controls;

namespace Norlerex.License.Wpf.Controls.License.Activation
{
    public partial class LicenceActivationWindow : MetroWindow
    {
        public LicenceActivationWindow(LicenceActivationViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.CloseAction = Close;
        }
    }
}
