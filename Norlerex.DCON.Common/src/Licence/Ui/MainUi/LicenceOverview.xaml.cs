/*
 * Code-behind for the licence overview window. The given view model becomes the DataContext, and
 * the start button starts the server through it before closing.
 */
using System.Windows;


namespace Norlerex.DCON.Common.Licence.Ui.MainUi
{
    public partial class LicenceOverview
    {
        public LicenceOverview(LicenceOverviewViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void StartButtonOnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as LicenceOverviewViewModel;
            viewModel?.StartServer();

            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return true.
            DialogResult = true;
        }
    }
}
