using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Norlerex.ADS.ScrewDrivingGraphXP;
using Norlerex.ADS.ScrewDrivingGraphXP.PublicStructures;
using Norlerex.Common;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Tests;
using Xunit;

namespace Norlerex.Schraubkurve.Tests
{
    /// <summary>
    /// The PLC's requests to slot 0, group 0x910, through the server and its plug-in, on a machine
    /// without the GraphViewer: the plug-in falls back to Plugins/Norlerex.Schraubkurve.exe.
    /// </summary>
    public class PlugInTests
    {
        private const uint NoError = 0, DeviceInvalidOffset = 0x703, DeviceNotFound = 0x70C, DeviceInvalidObjectId = 0x71D;

        private static readonly FieldInfo Viewer = typeof(AdsScrewDrivingGraph).Assembly
            .GetType("Norlerex.ADS.ScrewDrivingGraphXP.LegacyScrewDrivingGraph").GetField("ProcessGraphViewer", BindingFlags.NonPublic | BindingFlags.Static);

        private static Process TrackedViewer => (Process)Viewer.GetValue(null);

        [Fact]
        public void LoadAndShow_StartsTheSchraubkurveViewer_AndHideEndsIt()
        {
            var curve = CurveFile.Write(Path.Combine(Path.GetTempPath(), "plugin.dat"), 2, 0, (100, 0, 1, 1), (0, 0, 0, 0));
            WithServer(client =>
            {
                Assert.Equal(DeviceNotFound, client.Write(0x910, 1, Payload(curve + ".missing")));
                Assert.Null(TrackedViewer);

                Assert.Equal(NoError, client.Write(0x910, 1, Payload(curve)));
                // Still running after two seconds: the viewer came up with its window.
                Assert.False(Process.GetProcessById(TrackedViewer.Id).WaitForExit(2000));
                // The Schraubkurve viewer knows only load and hide.
                Assert.Equal(DeviceInvalidOffset, client.Write(0x910, 3, new byte[0]));

                // A Process object of its own: waiting on the plug-in's would raise its Exited handler on this thread too.
                var started = Process.GetProcessById(TrackedViewer.Id);
                Assert.Equal(NoError, client.Write(0x910, 2, new byte[0]));
                Assert.True(started.WaitForExit(10000));
            });
        }

        [Fact]
        public void SecondLoad_RestartsTheRunningViewerWithTheSecondFile_WhoseEndLeavesTheServerRunning()
        {
            var first = CurveFile.Write(Path.Combine(Path.GetTempPath(), "plugin-first.dat"), 2, 0, (100, 0, 1, 1), (0, 0, 0, 0));
            var second = CurveFile.Write(Path.Combine(Path.GetTempPath(), "plugin-second.dat"), 2, 0, (700, 0, 1, 1), (0, 0, 0, 0));
            WithServer(client =>
            {
                Assert.Equal(NoError, client.Write(0x910, 1, Payload(first)));
                Assert.Equal(NoError, client.Write(0x910, 1, Payload(second)));

                // The viewer ends as when its window is closed; the plug-in's Exited handler runs on a pool thread.
                var viewer = Process.GetProcessById(Assert.Single(Viewers()));
                Assert.Contains("/File:" + second + "\0", File.ReadAllText($"/proc/{viewer.Id}/cmdline"));
                viewer.Kill();
                Assert.True(viewer.WaitForExit(10000));
                for (var i = 0; i < 50 && TrackedViewer != null; i++) Thread.Sleep(100);

                Assert.Equal(DeviceNotFound, client.Write(0x910, 1, Payload(first + ".missing")));
                Assert.Empty(Viewers());
            });
        }

        [Fact]
        public void LoadAndShow_WithoutTheShowWindowData_ReportsAnError()
        {
            WithServer(client =>
            {
                Assert.Equal(DeviceInvalidObjectId, client.Write(0x910, 1, new byte[0]));
                Assert.Null(TrackedViewer);
            });
        }

        /// <summary>The server with the plug-in and the viewer in its Plugins folder, and a PLC connected to it.</summary>
        private static void WithServer(Action<AdsClient> test)
        {
            var plugins = Directory.CreateDirectory(Path.Combine(Tools.ApplicationPath, "Plugins")).FullName;
            foreach (var file in new[] { "Norlerex.ADS.ScrewDrivingGraphXP_Plugin.dll", "Norlerex.Schraubkurve.exe", "Norlerex.Schraubkurve.exe.config", "ZedGraph.dll", "Ookii.CommandLine.dll", "Norlerex.Common.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(plugins, file), true);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var routerPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("ADS_ROUTER_PORT", routerPort.ToString());

            using (MachineWideTestLock.Take())
            using (var server = new AdsServer(27000, "NORLEREX Connect ADS Server"))
            {
                server.Connect();
                using (var client = new AdsClient(routerPort, 27000))
                {
                    try
                    {
                        test(client);
                    }
                    finally
                    {
                        try { TrackedViewer?.Kill(); } catch (Exception) { }
                    }
                }
            }
        }

        /// <summary>The running viewers this plug-in started.</summary>
        private static int[] Viewers() => Process.GetProcesses().Where(p =>
        {
            try
            {
                return File.ReadAllText($"/proc/{p.Id}/cmdline").Contains(Path.Combine(Tools.ApplicationPath, @"Plugins\Norlerex.Schraubkurve.exe"));
            }
            catch (Exception)
            {
                return false;
            }
        }).Select(p => p.Id).ToArray();

        private static byte[] Payload(string path) => new StShowWindow
        {
            Path = path, Language = "english", DefaultPath = Path.GetTempPath(), XPos = 1, YPos = 1, Width = 800, Height = 600
        }.ToByteArray();
    }
}
