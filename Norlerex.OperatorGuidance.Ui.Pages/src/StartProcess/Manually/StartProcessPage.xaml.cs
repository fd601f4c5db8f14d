using System.Windows;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Ui.Infrastructure.Events;
using MahApps.Metro.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.StartProcess.Manually
{
    /// <summary>
    /// Start of a process where the worker picks the component by hand and types the serial
    /// number.
    /// </summary>
    public partial class StartProcessPage : MetroWindow
    {
        private readonly IEventPublisher EventPublisher;

        public StartProcessPage(DataSets dataSets, IEventPublisher eventPublisher)
        {
            EventPublisher = eventPublisher;
            InitializeComponent();
            Components.ItemsSource = dataSets.AllComponents;
            SerialNumber.Focus();
        }

        private void Start_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(Components.SelectedItem is BuildableComponent component) || string.IsNullOrWhiteSpace(SerialNumber.Text)) return;

            Close();
            // The presentations are brought up to date before the process starts.
            EventPublisher.Publish(new StartProcessManuallyEvent());
            EventPublisher.Publish(new OpenProcessPageRequest { SelectedComponentId = component.BuildableComponentsId, ComponentSerialNumber = SerialNumber.Text });
        }

        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
