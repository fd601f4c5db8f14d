using System;
using System.Windows;
using System.Runtime.CompilerServices;
using Norlerex.DrariNo.Integration.Infrastructure.CompositionRoot;
using Norlerex.DrariNo.Integration.Views.LicenceActivation;
using MahApps.Metro.Controls;

namespace Norlerex.DrariNo.Integration
{
    /// <summary>
    /// Interaction logic for DefaultMainWindow.xaml
    /// </summary>
    public partial class DefaultMainWindow : MetroWindow
    {
        private readonly DefaultMainWindowViewModel ViewModel;
        private readonly Core.Base.Crosscutting.Dependency.IDependencyResolver Resolver;

        public DefaultMainWindow(DefaultMainWindowViewModel viewModel, Core.Base.Crosscutting.Dependency.IDependencyResolver resolver)
        {
            InitializeComponent();
            // This runs before DataContext is set, because it only depends on the screen work
            // area.
            AdjustWindowSize();
            
            DataContext = viewModel;
            ViewModel = viewModel;
            Resolver = resolver;

            // The licence check waits until the window has rendered, so the activation dialog has
            // a visible owner to centre on.
            ContentRendered += OnContentRendered;
        }

        /// <summary>
        /// Work around for the lost window states on different screens..
        /// </summary>
        private void AdjustWindowSize()
        {
            // On a work area smaller than 1024x800 the window starts maximised, so it is not cut
            // off.
            if (SystemParameters.WorkArea.Width < 1024d || SystemParameters.WorkArea.Height < 800d)
            {
                WindowState = WindowState.Maximized;
            }
        }

        private void OnContentRendered(object sender, EventArgs eventArgs)
        {
            ProcessLicenseActivation();
        }

        private void ProcessLicenseActivation()
        {
            // A valid stored licence skips the dialog. Otherwise the modal activation dialog
            // blocks the main window until it is closed.
            if (Resolver.Resolve<ActivationHelper>().IsValidLicence())
            {
                return;
            }

            Window activationDialog = Resolver.Resolve<LicenceActivationWindow>();
            activationDialog.Owner = this;
            activationDialog.ShowDialog();

            // Checked again because the dialog can also be closed from its title bar without an
            // activation; without a valid licence the application ends.
            if (!Resolver.Resolve<ActivationHelper>().IsValidLicence())
            {
                Application.Current.Shutdown();
            }
        }
    }
}
