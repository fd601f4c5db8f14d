/*
 * Starts the newer viewer process with command-line arguments, then waits for the viewer to report
 * its state over a named pipe. RunGraphViewer serializes callers with a lock and starts the pipe
 * listener once. It then clears the three acknowledgment flags, launches the process and polls the
 * flag that matches the requested action until it is set or 30 seconds pass. The background
 * listener reads one line per connection and sets the flags, which also back GraphViewerIsVisible
 * and GraphViewerIsRunning. Every launch reuses one ProcessStartInfo, whose file name is fixed
 * when the type is initialized.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

using Norlerex.Common;
using Norlerex.DCON.Server;

namespace Norlerex.ADS.ScrewDrivingGraphXP.Infrastructure
{
    sealed class GraphViewerWindowProvider
    {
        const string PlcIdentifierPipeName = @"6927EDBA-350D-4795-A147-E1FFC9BA4779";
        static readonly TimeSpan MaxWaitTime = new TimeSpan( 0, 0, 30 );

        /// <summary>
        /// Read and written only inside the lock in RunGraphViewer, so at most one listener loop is
        /// started per process.
        /// </summary>
        static bool IsNamedPipeServerAlreadyStarted;

        static readonly object LockObject = new object();

        private static string GraphViewerExecutable => GraphViewerProvider.GetExecutablePath();

        /// <summary>
        /// FileName and WorkingDirectory are computed once at type initialization.
        /// CanUseNorlerexGraphViewer and RunGraphViewer look the path up again each time they are
        /// called.
        /// </summary>
        static readonly ProcessStartInfo StartInfoGraphViewer = new ProcessStartInfo
        {
            FileName = GraphViewerExecutable,
            UseShellExecute = false,
            WorkingDirectory = Path.GetDirectoryName( GraphViewerExecutable ) ?? Tools.ApplicationPath
        };

        public static bool GraphViewerIsVisible => GraphViewerShownIsAcknowledged;
        /// <summary>
        /// Running means the last message was "Shown" or "Hidden"; a "Closed" or any other line
        /// clears both.
        /// </summary>
        public static bool GraphViewerIsRunning => GraphViewerShownIsAcknowledged || GraphViewerHiddenIsAcknowledged;

        static bool GraphViewerShownIsAcknowledged;
        static bool GraphViewerHiddenIsAcknowledged;
        static bool GraphViewerClosedIsAcknowledged;

        public bool CanUseNorlerexGraphViewer => File.Exists(GraphViewerExecutable);


        public static bool RunGraphViewer(string arguments, GraphViewerShowMethod method)
        {
            lock (LockObject)
            {
                EnsureNamedPipeServerStarted();
                // Cleared before launch so an acknowledgment from an earlier command cannot end
                // the wait for this one.
                GraphViewerShownIsAcknowledged = false;
                GraphViewerHiddenIsAcknowledged = false;
                GraphViewerClosedIsAcknowledged = false;

                try
                {
                    if (File.Exists(GraphViewerExecutable))
                    {
                        // The shared start info is changed only here, inside the lock.
                        StartInfoGraphViewer.Arguments = arguments;

                        try
                        {
                            Process.Start( StartInfoGraphViewer );

                            // Load and Show both wait for "Shown". A TimeoutException from the
                            // wait is caught below, so a viewer that never answers gives false
                            // instead of an exception.
                            switch (method)
                            {
                                case GraphViewerShowMethod.Load:
                                    WaitForAcknowledge( ref GraphViewerShownIsAcknowledged );
                                    break;
                                case GraphViewerShowMethod.Show:
                                    WaitForAcknowledge( ref GraphViewerShownIsAcknowledged );
                                    break;
                                case GraphViewerShowMethod.Hide:
                                    WaitForAcknowledge( ref GraphViewerHiddenIsAcknowledged );
                                    break;
                                case GraphViewerShowMethod.Close:
                                    WaitForAcknowledge( ref GraphViewerClosedIsAcknowledged );
                                    break;
                            }
                            
                            return true;
                        }
                        catch (Exception e)
                        {
                            Logger.LogError( "[RunGraphViewer.Start] Exception:" + e.Message );
                            return false;
                        }
                    }
                    else
                    {
                        Logger.LogError("[RunGraphViewer] ERROR: Graph viewer executable was not found. Search-Location: " +
                                        GraphViewerExecutable);
                        return false;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError( "[RunGraphViewer] Exception:" + e.Message );
                    return false;
                }
            }
        }

        /// <summary>
        /// Polls every 100 ms, reading the static field itself through ref rather than a copy. Once
        /// more than 30 s have passed, which is about 300 polls, it throws TimeoutException.
        /// </summary>
        private static void WaitForAcknowledge(ref bool isAcknowledged)
        {
            var sw = new Stopwatch();
            sw.Start();
            while (!isAcknowledged)
            {
                Thread.Sleep(100);

                if (sw.Elapsed <= MaxWaitTime) 
                    continue;

                throw new TimeoutException();
            }
        }


        private static void EnsureNamedPipeServerStarted()
        {
            if (IsNamedPipeServerAlreadyStarted)
                return;
            StartWaitForVisibilityResponseFromGraphViewer();
            IsNamedPipeServerAlreadyStarted = true;
        }

        private static void StartWaitForVisibilityResponseFromGraphViewer()
        {
            // Runs for the life of the process. Each pass creates a fresh inbound pipe server,
            // waits for one client, handles one line and disconnects. Exceptions are swallowed and
            // the loop opens a new pipe.
            Task.Run(() =>
            {
                while (true)
                {
                    try
                    {
                        using (var s = new NamedPipeServerStream(PlcIdentifierPipeName, PipeDirection.In))
                        using (var r = new StreamReader(s))
                        {
                            s.WaitForConnection();
                            CallOnArgumentsReceived(r.ReadLine());

                            if (s.IsConnected)
                                s.Disconnect();
                        }
                    }
                    catch
                    {
                        // Ignore exceptions
                    }
                }
            });
        }


        /// <summary>
        /// Sets all three flags from one message, so at most one is true. "Shown" sets only the
        /// shown flag and "Hidden" only the hidden flag; any other text clears all three. The
        /// comparison is exact and case-sensitive.
        /// </summary>
        public static void CallOnArgumentsReceived(object state)
        {
            GraphViewerShownIsAcknowledged = state.ToString() == "Shown";
            GraphViewerHiddenIsAcknowledged = state.ToString() == "Hidden";
            GraphViewerClosedIsAcknowledged = state.ToString() == "Closed";
        }
    }

    public enum GraphViewerShowMethod
    {
        Load,
        Show,
        Hide,
        Close
    }
}
