using System.Windows;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Ui.Infrastructure.CompositionRoot;
using Norlerex.OperatorGuidance.Ui.Pages.MainWindow;

namespace Norlerex.OperatorGuidance.Ui
{
    /// <summary>
    /// Builds the container, loads the configured components and shows the main window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var dependencyResolver = new DependencyResolver(this);
            dependencyResolver.Resolve<DataSetsLoader>().Load();
            MainWindow = dependencyResolver.Resolve<DefaultMainWindow>();
            MainWindow.Show();
        }
    }
}
