/*
 * Polls a device connection on a background loop, queuing read commands for X signals, Y signals
 * and status data at a fixed interval, and republishes the decoded results through an event
 * publisher. The constructor builds the three commands once and attaches success handlers that
 * keep a cached copy of the last result. Start launches the loop, and Stop or Dispose cancels it
 * through the shared cancellation source. The public flags decide on each cycle which reads are
 * queued, so they can be changed while the loop runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Esfm.Communication.Commands;
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;

namespace Norlerex.Esfm.Communication.Monitor
{
    public class StateMonitor : IStateMonitor, IDisposable
    {
        private readonly IConnection Connection;
        private CancellationTokenSource CancellationTokenSource;
        private bool Disposed;

        public bool ReadYSignals { get; set; }
        public bool ReadXSignals { get; set; }
        public bool StatusDataMonitoring { get; set; }

        /// <summary>
        /// Last values seen from the device; the X and Y success handlers compare new results
        /// against these copies to suppress unchanged results.
        /// </summary>
        private readonly XSignals XSignals = new XSignals();
        private readonly YSignals YSignals = new YSignals();
        private readonly StateData StateData = new StateData();

        /// <summary>
        /// Defaults are to poll every 500 ms and to skip a cycle while the connection is busy;
        /// Start hands them to the caller's options callback, which can override them.
        /// </summary>
        private readonly int DefaultIntervalMilliseconds = 500;
        private readonly bool DefaultSkipWhenConnectionIsBusy = true;

        protected readonly IEsfmCommand ReadXSignalsEsfmCommand;
        protected readonly IEsfmCommand ReadYSignalsEsfmCommand;
        protected readonly IEsfmCommand ReadStatusDataEsfmCommand;

        public StateMonitor(IConnection connection, IEventPublisher eventPublisher)
        {
            Connection = connection;
            ReadXSignalsEsfmCommand = new ReadXSignalsEsfmCommand(connection);
            ReadYSignalsEsfmCommand = new ReadYSignalsEsfmCommand(connection);
            ReadStatusDataEsfmCommand = new ReadStatusDataEsfmCommand(connection);

            ReadXSignalsEsfmCommand.OnSuccess += (sender, e) =>
            {
                // Publishes X signals only when they differ from the cached copy and then updates
                // the cache, so a steady signal state produces a single event.
                if (XSignals.Equals((XSignals)e.Data))
                {
                    return;
                }
                eventPublisher.Publish((XSignals)e.Data);
                XSignals.AssignFrom((XSignals)e.Data);
            };

            ReadYSignalsEsfmCommand.OnSuccess += (sender, e) =>
            {
                if (YSignals.Equals((YSignals)e.Data))
                {
                    return;
                }
                eventPublisher.Publish((YSignals)e.Data);
                YSignals.AssignFrom((YSignals)e.Data);
            };

            // Status data is not compared with the cache, so it is published on every successful
            // read.
            ReadStatusDataEsfmCommand.OnSuccess += (sender, e) =>
            {
                eventPublisher.Publish((StateData)e.Data);
                StateData.AssignFrom((StateData)e.Data);
            };
        }

        public void Start(Action<MonitorOptions> options)
        {
            CancellationTokenSource = new CancellationTokenSource();

            if (!Connection.IsConnected)
            {
                throw new InvalidOperationException("Connection is not active.");
            }

            // The caller's callback edits this instance in place; a null callback keeps the
            // defaults.
            MonitorOptions defaultOptions = new MonitorOptions(DefaultIntervalMilliseconds, DefaultSkipWhenConnectionIsBusy);
            options?.Invoke(defaultOptions);

            Task.Factory.StartNew(() =>
            {
                // The loop also ends on its own when the connection drops; the token passed to
                // StartNew only keeps the task from starting if cancellation was already
                // requested.
                while (!CancellationTokenSource.IsCancellationRequested && Connection.IsConnected)
                {
                    if (AllowAddNewItemsToConnection(defaultOptions))
                    {
                        // Reads are queued in the order Y, X, then status, and each is gated by
                        // its flag, which is read again on every cycle.
                        ProcessReadYOutputs();
                        ProcessReadXOutputs();
                        ProcessReadState();
                    }

                    Thread.Sleep(defaultOptions.IntervalMilliseconds);
                }
            }, CancellationTokenSource.Token);
        }

        private bool AllowAddNewItemsToConnection(MonitorOptions defaultOptions)
        {
            // Example: with SkipWhenConnectionIsBusy true, a busy connection returns false and the
            // cycle only sleeps; with it false, commands are queued even while the connection is
            // busy.
            return !Connection.IsBusy || (Connection.IsBusy && !defaultOptions.SkipWhenConnectionIsBusy);
        }

        protected virtual void ProcessReadState()
        {
            if (StatusDataMonitoring)
            {
                Connection.PushMessage(ReadStatusDataEsfmCommand);
            }
        }

        protected virtual void ProcessReadXOutputs()
        {
            if (ReadXSignals)
            {
                Connection.PushMessage(ReadXSignalsEsfmCommand);
            }
        }

        protected virtual void ProcessReadYOutputs()
        {
            if (ReadYSignals)
            {
                Connection.PushMessage(ReadYSignalsEsfmCommand);
            }
        }

        public void Stop()
        {
            CancellationTokenSource.Cancel();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                Disposed = true;
                if (disposing)
                {
                    CancellationTokenSource?.Cancel();
                    CancellationTokenSource?.Dispose();
                }
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
