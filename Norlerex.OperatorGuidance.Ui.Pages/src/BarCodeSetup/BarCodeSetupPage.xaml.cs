/*
 * Shows the barcode setup view model in a MahApps Metro window, binding it as data context and
 * giving it the window's Close method, so the view model can close its own window.
 */
using System.Windows;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Wpf.Standard.ViewModel;
using MahApps.Metro.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.BarCodeSetup
{
    /// <summary>
    /// Interaction logic for BarCodeSetupPage.xaml
    /// </summary>
    public partial class BarcodeSetupPage : MetroWindow
    {
        private readonly IEventPublisher EventPublisher;
        public BarcodeSetupPage(BarCodeSetupViewModel viewModel, IEventPublisher eventPublisher)
        {
            this.DataContext    = viewModel;
            this.EventPublisher = eventPublisher;
            viewModel.CloseAction = Close;
            InitializeComponent();
            // Set after InitializeComponent, so each new window starts with the editor flag off
            // even if the view model is reused.
            viewModel.EditBarCodeViewModel.IsEditorVisible = false;
        }
    }
}
