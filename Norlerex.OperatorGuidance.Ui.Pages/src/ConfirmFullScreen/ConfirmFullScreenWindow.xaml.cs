using System.ComponentModel;
using System.Windows;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using MahApps.Metro.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.ConfirmFullScreen
{
    /// <summary>
    /// Covers the screen until the worker confirms the result. One window serves every
    /// confirmation, so it is hidden instead of closed.
    /// </summary>
    public partial class ConfirmFullScreenWindow : MetroWindow
    {
        private readonly IEventPublisher EventPublisher;

        public ConfirmFullScreenWindow(IEventPublisher eventPublisher)
        {
            EventPublisher = eventPublisher;
            InitializeComponent();
        }

        private void Confirm_OnClick(object sender, RoutedEventArgs e)
        {
            Hide();
            EventPublisher.Publish(new CycleConfirmed());
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
