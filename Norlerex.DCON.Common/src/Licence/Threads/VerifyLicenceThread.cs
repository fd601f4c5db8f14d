using Norlerex.DCON.Common.Licence.Infrastructure;
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using System;
using System.Threading;
using System.Timers;

namespace Norlerex.DCON.Common.Licence.Threads
{
    /// <summary>
    /// Periodically reminds users running the demo by opening the licence window on a separate STA
    /// thread.
    /// </summary>
    public class VerifyLicenceThread : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Static, so a second instance's Start replaces the timer seen by every instance.
        /// </summary>
        public static System.Timers.Timer VerifyLicenceTimer;
        private readonly IDefaultLicenceProvider LicenceProvider;

        private readonly ILicenceWindowDisplayer LicenceWindowDisplayer;

        private readonly int Interval;

        private bool IsDisposed;

        private readonly object ThisLock = new object();

        #endregion Private Fields

        #region Public Constructors

        public VerifyLicenceThread(IDefaultLicenceProvider licenceProvider, ILicenceWindowDisplayer licenceWindowDisplayer, int interval)
        {
            LicenceProvider = licenceProvider;
            this.LicenceWindowDisplayer = licenceWindowDisplayer;

            this.Interval = interval;
        }

        #endregion Public Constructors

        #region Public Methods

        public void Start()
        {
            VerifyLicenceTimer = new System.Timers.Timer(Interval);
            VerifyLicenceTimer.AutoReset = true;
            VerifyLicenceTimer.Elapsed += TimerOnElapsed;
            VerifyLicenceTimer.Start();
        }

        private void TimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            // Skips this tick while a window is already open, so at most one reminder shows at a
            // time.
            lock (ThisLock)
            {
                if (WindowsIsOpen) return;
            }

            var thread = new Thread(() =>
                                    {
                                        lock (ThisLock)
                                        {
                                            // The timer is paused while the modal window is open
                                            // and resumed after it closes, so ticks do not pile
                                            // up.
                                            VerifyLicenceTimer.Enabled = false;

                                            WindowsIsOpen = true;

                                            try
                                            {
                                                if (this.ShouldShowWindow())
                                                {
                                                    LicenceWindowDisplayer.ShowLicenceWindowModal(LicenceProvider, new FeatureMapping());
                                                }
                                            }
                                            catch (TypeLoadException exception)
                                            {
                                                // As at the start: where the window cannot be created (no WPF, as
                                                // under Mono) the reminder is logged and comes again.
                                                FormFunctions.LoggerItemAddEx("[VerifyLicenceThread] Licence window not shown: " + exception.Message, LogMessageType.Error);
                                            }

                                            VerifyLicenceTimer.Enabled = true;

                                            WindowsIsOpen = false;
                                        }
                                    }) { IsBackground = true };
            // WPF windows need an STA thread; timer callbacks run on pool threads, which are MTA.
            thread.SetApartmentState(ApartmentState.STA);

            thread.Start();
        }

        /// <summary>
        /// True when some product is in the demo period, active or expired, and was last used
        /// today.
        /// </summary>
        public bool ShouldShowWindow()
        {
            foreach (var product in AllProducts.Products)
            {
                var status = LicenceProvider.QueryLicenceStatus(product);
                // Unused products and licenced ones never trigger the reminder.
                if (status == LicenceStatus.None || status == LicenceStatus.Licenced) continue;

                var appLicence = LicenceProvider.GetItem(product);
                if (appLicence.FirstUsage == null || appLicence.LastUsage == null) continue;

                if (appLicence.LastUsage.Value.Date == DateTime.Now.Date) return true;
            }

            return false;
        }

        #endregion Public Methods

        ~VerifyLicenceThread()
        {
            Dispose(false);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (IsDisposed) return;

            IsDisposed = true;

            // If disposing equals true, dispose all managed
            // and unmanaged resources.
            if (disposing)
            {
                VerifyLicenceTimer?.Dispose();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public static bool WindowsIsOpen { get; set; }
    }
}
