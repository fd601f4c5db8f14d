namespace Norlerex.DCON.Common.Licence.Activation.Ui
{
    public partial class LicenceActivationWindow
    {
        public LicenceActivationWindow(LicenceActivationViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.CloseAction = Close;
        }
    }
}
