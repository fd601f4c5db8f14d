/*
 * Starts the WPF application. The constructor builds a DependencyResolver bound to this App.
 * OnStartup then runs the startup service, sets the thread cultures and the translation language
 * to English, and resolves and shows the main window, in that order. Disposing the App disposes
 * the resolver once.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.DrariNo.Integration.Infrastructure.CompositionRoot;
using Norlerex.DrariNo.Integration.Infrastructure.Startup;
using Norlerex.Wpf.Standard.Base.Converters;
using Norlerex.Wpf.Standard.Internationalisation;
using System;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace Norlerex.DrariNo.Integration
{
    public partial class App : Application, IDisposable
    {
        private readonly DependencyResolver DependencyResolver;

        public App()
        {
            DependencyResolver = new DependencyResolver(this);
        }


        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The startup service runs before WireUp, so anything it does still sees the thread
            // cultures and translation language as they were at launch.
            PerformStartupTasks();

            WireUp();

            ShowMainWindow();
        }

        private void PerformStartupTasks()
        {
            DependencyResolver.Resolve<StartupService>().Startup();
        }

        private void WireUp()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            var translationService = DependencyResolver.Resolve<ITranslationService>();
            translationService.ChangeLanguage("en");
            // The static converter property is set before ShowMainWindow resolves the window, so
            // translation bindings created with the window already find a service.
            TranslateConverter.TranslationService = translationService;
            LocalizationManager.ChangeCulture(translationService, "en");
        }

        private void ShowMainWindow()
        {
            var window = DependencyResolver.Resolve<DefaultMainWindow>();
            window.Show();
        }
        #region Disposing
        /// <summary>
        /// <see href="https://msdn.microsoft.com/de-de/library/b1yfkh5e.aspx" />
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The Disposed flag makes every call after the first do nothing.
            if (!Disposed)
            {
                Disposed = true;
                // disposing is true only on the path from the public Dispose, and only that path
                // releases the resolver.
                if (disposing)
                {
                    DependencyResolver?.Dispose();
                }
            }
        }

        private bool Disposed;


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
