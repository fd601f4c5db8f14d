/*
 * Turns viewer requests into command lines for the newer viewer and passes them to
 * GraphViewerWindowProvider.RunGraphViewer, whose result tells whether the viewer started and
 * acknowledged. Show, Hide and Close first check the acknowledged state and skip the launch when
 * the viewer is not running. Hide also returns true at once when the viewer is not visible.
 */
using Norlerex.ADS.ScrewDrivingGraphXP.Infrastructure;
using Norlerex.Common;
using Norlerex.DCON.Server;

namespace Norlerex.ADS.ScrewDrivingGraphXP
{
    internal sealed class ScrewDrivingGraph
    {
        public static ScrewDrivingGraph Instance { get; } = new ScrewDrivingGraph();
        private static readonly GraphViewerWindowProvider GraphViewerWindowProvider = new GraphViewerWindowProvider();

        public bool CanUseNorlerexGraphViewer => GraphViewerWindowProvider.CanUseNorlerexGraphViewer;


        ScrewDrivingGraph()
        {
        }

        public bool LoadAndShowGraphViewer( ScrewDrivingGraphParams parameters )
        {
            Logger.LogDebug("[LoadAndShowGraphViewer]");
            // This only logs; the launch is still attempted, and RunGraphViewer then reports false
            // for the missing executable.
            if (!GraphViewerWindowProvider.CanUseNorlerexGraphViewer)
            {
                Logger.LogError("[LoadAndShowGraphViewer] GraphViewer was not found!");
            }

            // Path C:\Curves\a.csv at 10,20 with size 800x600 gives --SPSMode --TopMost
            // "C:\Curves\a.csv" --WindowPos(10,20) --WindowSize(800,600) --UseSingleInstance. The
            // language and file-button settings are not passed.
            return GraphViewerWindowProvider.RunGraphViewer(
                $"--SPSMode --TopMost \"{ToQuotedArgument(parameters.Path)}\" --WindowPos({parameters.X},{parameters.Y})" +
                $" --WindowSize({parameters.Width},{parameters.Height})" +
                " --UseSingleInstance", 
                GraphViewerShowMethod.Load);
        }

        public bool Show()
        {
            Logger.LogDebug("[ShowGraphViewer]");
            if (!GraphViewerWindowProvider.GraphViewerIsRunning)
            {
                Logger.LogError("[ShowGraphViewer] GraphViewer is not running.");
                return false;
            }

            return GraphViewerWindowProvider.RunGraphViewer(
                "--SpsMode --UseSingleInstance ---Show ", 
                GraphViewerShowMethod.Show);
        }

        public bool Hide()
        {
            Logger.LogDebug("[HideGraphViewer]");
            if (!GraphViewerWindowProvider.GraphViewerIsRunning)
            {
                Logger.LogError("[HideGraphViewer] GraphViewer is not running.");
                return false;
            }
            if (!GraphViewerWindowProvider.GraphViewerIsVisible)
            {
                Logger.LogWarning( "[HideGraphViewer] GraphViewer was not visible.");
                // A viewer that last reported "Hidden" needs no command, so this counts as
                // success.
                return true;
            }

            return GraphViewerWindowProvider.RunGraphViewer("--SpsMode --UseSingleInstance ---Hide",
                GraphViewerShowMethod.Hide);
        }

        /// <summary>
        /// Returns no result; a failed or unacknowledged close is only logged inside
        /// RunGraphViewer.
        /// </summary>
        public void Close()
        {
            if (!GraphViewerWindowProvider.GraphViewerIsRunning)
            {
                Logger.LogError( "[HideGraphViewer] GraphViewer is not running.");
                return;
            }
            Logger.LogDebug("[CloseGraphViewer]");
            GraphViewerWindowProvider.RunGraphViewer("--SpsMode --UseSingleInstance  ---Close",
                GraphViewerShowMethod.Close);
        }

        private static string ToQuotedArgument(string value)
        {
            return value?.Replace("\"", string.Empty).TrimEnd('\\');
        }

    }
}
