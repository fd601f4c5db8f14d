/*
 * Shows the component configuration view model in a MahApps Metro window: the view model becomes
 * the data context, gets the window's Close method as CloseAction, and has its editor flag turned
 * off. Whenever the window closes, a ComponentConfiguratorClose event is published so other
 * listeners learn the configurator is gone.
 */
using System;
using System.Windows;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using MahApps.Metro.Controls;

namespace Norlerex.OperatorGuidance.Ui.Pages.ConfigureComponents
{
    public partial class ConfigureComponentsPage : MetroWindow
    {
        private readonly IEventPublisher EventPublisher;

        public ConfigureComponentsPage(ConfigureComponentsPageViewModel viewModel, IEventPublisher eventPublisher)
        {
            this.EventPublisher = eventPublisher;
            this.DataContext    = viewModel;
            viewModel.CloseAction = Close;
            InitializeComponent();
            viewModel.EditComponentControlViewModel.IsEditorVisible = false;
        }

        /// <summary>
        ///   Raises the <see cref="M:System.Windows.Window.Closed" /> event.
        /// </summary>
        /// <param name="e"> An <see cref="T:System.EventArgs" /> that contains the event data. </param>
        protected override void OnClosed(EventArgs e)
        {
            // The base call raises Closed first, so window-level Closed handlers run before the
            // event is published.
            base.OnClosed(e);
            EventPublisher.Publish(new ComponentConfiguratorClose());
        }
    }
}
