/*
 * Runs the older viewer executable from the application's Plugins folder as a child process. Show
 * builds command-line switches from ScrewDrivingGraphParams and starts the process only while
 * Visible is false; Hide kills it, and Refresh combines the two to load new parameters. Visible
 * and the process reference are static state. They are set when the process starts and cleared by
 * its Exited handler, so a killed or closed viewer allows the next Show.
 */
using System;
using System.Diagnostics;
using System.IO;
using Norlerex.Common;
using Norlerex.DCON.Server;

namespace Norlerex.ADS.ScrewDrivingGraphXP
{
    internal sealed class LegacyScrewDrivingGraph
    {
        private static readonly ProcessStartInfo StartInfoGraphViewer;
        private static Process ProcessGraphViewer;

        private static readonly string ExecutablePath;
        /// <summary>
        /// Stored by every Show, including one where the viewer is already visible and nothing is
        /// started.
        /// </summary>
        private static ScrewDrivingGraphParams ScrewDrivingGraphParams;

        static LegacyScrewDrivingGraph()
        {
            ExecutablePath = Path.Combine(Tools.ApplicationPath, @"Plugins\Norlerex.Schraubkurve.exe");
            Instance = new LegacyScrewDrivingGraph();
            StartInfoGraphViewer = new ProcessStartInfo
            {
                FileName = ExecutablePath,
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(ExecutablePath) ?? Tools.ApplicationPath
            };
        }
        
        
        public static LegacyScrewDrivingGraph Instance { get; }

        public static bool Visible { get; private set; }

        /// <summary>
        /// Restarts the older viewer with the given parameters (a new load request's file and
        /// settings). The running process is killed first, so the new one starts with them.
        /// </summary>
        public static void Refresh(ScrewDrivingGraphParams parameters)
        {
            try
            {
                // Kill only ends the process; Visible is cleared later by the Exited handler, which
                // Show waits for (up to 5 s) before it starts the viewer again.
                if (ProcessGraphViewer != null) Hide();
                // If Visible is still true after the last wait, the Show below only logs and the
                // old viewer stays.
                for (var wait = 0; Visible && wait < 50; wait++) System.Threading.Thread.Sleep(100);
                Show(parameters);
            }
            catch (Exception e)
            {
                Logger.LogError("[LegacyScrewDrivingGraph] Refresh Exception:" + e.Message);
            }
        }

        /// <summary>
        /// Starts the older viewer with the given parameters unless it is already marked visible.
        /// </summary>
        public static void Show(ScrewDrivingGraphParams parameters )
        {
            try
            {
                ScrewDrivingGraphParams = parameters;
                if (File.Exists(ExecutablePath))
                {
                    // Text values lose their quotes and trailing backslashes so each stays inside
                    // its quotes, and a null value adds nothing. ShowFileBtn is written as True or
                    // False. For example, path C:\Curves\a.csv and language de give
                    // /File:"C:\Curves\a.csv" /Language:"de", followed by the position, size and
                    // button switches.
                    StartInfoGraphViewer.Arguments = "/File:\"" + ToQuotedArgument(parameters.Path) + "\" /Language:\"" + ToQuotedArgument(parameters.Language) + "\"" +
                                                     $" /X:{parameters.X} /Y:{parameters.Y} /Width:{parameters.Width}" +
                                                     $" /Height:{parameters.Height} /ShowFileBtn:{parameters.ShowSelectFileBtn}" +
                                                     $" /FileBtnPath:\"{ToQuotedArgument(parameters.SelectFilePath)}\"";

                    if (!Visible )
                    {
                        try
                        {
                            ProcessGraphViewer = Process.Start(StartInfoGraphViewer);

                            if (ProcessGraphViewer != null)
                            {
                                // Exited is raised only with this set. Its handler disposes the
                                // process and clears both the reference and Visible.
                                ProcessGraphViewer.EnableRaisingEvents = true;
                                ProcessGraphViewer.Exited += (sender, e) =>
                                {
                                    ((Process)sender).Dispose();
                                    ProcessGraphViewer = null;
                                    Visible = false;
                                    Logger.LogDebug("[LegacyScrewDrivingGraph] Graph window was closed");
                                };
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.LogError("[LegacyScrewDrivingGraph] Exception:" + e.Message);
                        }

                        // Visible is set once the process has started (its main window may not
                        // exist yet), so the next Show acts on this viewer instead of starting another.
                        if (ProcessGraphViewer != null)
                        {
                            Visible = true;
                            Logger.LogDebug("[LegacyScrewDrivingGraph] Show graph window");
                        }
                    }
                    else
                        Logger.LogDebug("[LegacyScrewDrivingGraph] Window was already visible!");
                }
                else
                {
                    Logger.LogError("[LegacyScrewDrivingGraph] ERROR: Graph viewer executable was not found. Search-Location: " + ExecutablePath);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("[LegacyScrewDrivingGraph] Exception:" + e.Message);
            }
        }

        public static void Hide()
        {
            try
            {
                // With no tracked process nothing happens. Visible is not changed here, only in
                // the Exited handler.
                if (ProcessGraphViewer == null) return;
                Logger.LogDebug("[LegacyScrewDrivingGraph] Closing Graph window...");
                ProcessGraphViewer.Kill();
            }
            catch (Exception e)
            {
                Logger.LogError("[LegacyScrewDrivingGraph] Hide Exception:" + e.Message);
            }
        }

        /// <summary>
        /// Removes every double quote and all trailing backslashes, so C:\Data\\ becomes C:\Data. A
        /// backslash before the closing quote would escape that quote on the command line. A null
        /// value stays null.
        /// </summary>
        private static string ToQuotedArgument(string value)
        {
            return value?.Replace("\"", string.Empty).TrimEnd('\\');
        }
    }
}
