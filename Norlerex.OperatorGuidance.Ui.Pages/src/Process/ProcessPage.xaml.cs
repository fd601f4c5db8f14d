using System;
using System.Threading.Tasks;
using MahApps.Metro.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.Process
{
    /// <summary>
    /// Shows the running process; closing the page stops it.
    /// </summary>
    public partial class ProcessPage : MetroWindow
    {
        private readonly ProcessPageViewModel ViewModel;
        private bool IsClosed;

        public ProcessPage(ProcessPageViewModel viewModel)
        {
            ViewModel = viewModel;
            DataContext = viewModel;
            // Results arrive on other threads, and a finished process may ask to close more than once.
            viewModel.CloseAction = () => Dispatcher.BeginInvoke(() => { if (!IsClosed) Close(); });
            InitializeComponent();
        }

        public Task Start(Guid buildableComponentId, string componentIndividualName, int? goToSlideNumber)
        {
            return ViewModel.Start(buildableComponentId, componentIndividualName, goToSlideNumber);
        }

        protected override async void OnClosed(EventArgs e)
        {
            IsClosed = true;
            base.OnClosed(e);
            await ViewModel.Stop();
        }
    }
}
