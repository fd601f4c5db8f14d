using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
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
        private const uint NoError = 0, DeviceInvalidOffset = 0x703, DeviceNotFound = 0x70C;

        [Fact]
        public void LoadAndShow_StartsTheSchraubkurveViewer_AndHideEndsIt()
        {
            var plugins = Directory.CreateDirectory(Path.Combine(Tools.ApplicationPath, "Plugins")).FullName;
            foreach (var file in new[] { "Norlerex.ADS.ScrewDrivingGraphXP_Plugin.dll", "Norlerex.Schraubkurve.exe", "Norlerex.Schraubkurve.exe.config", "ZedGraph.dll", "Ookii.CommandLine.dll", "Norlerex.Common.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(plugins, file), true);
            var viewer = typeof(AdsScrewDrivingGraph).Assembly.GetType("Norlerex.ADS.ScrewDrivingGraphXP.LegacyScrewDrivingGraph")
                .GetField("ProcessGraphViewer", BindingFlags.NonPublic | BindingFlags.Static);
            Func<Process> process = () => (Process)viewer.GetValue(null);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var routerPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("ADS_ROUTER_PORT", routerPort.ToString());

            var curve = CurveFile.Write(Path.Combine(Path.GetTempPath(), "plugin.dat"), 2, 0, (100, 0, 1, 1), (0, 0, 0, 0));
            using (MachineWideTestLock.Take())
            using (var server = new AdsServer(27000, "NORLEREX Connect ADS Server"))
            {
                server.Connect();
                using (var client = new AdsClient(routerPort, 27000))
                {
                    try
                    {
                        Assert.Equal(DeviceNotFound, client.Write(0x910, 1, Payload(curve + ".missing")));
                        Assert.Null(process());

                        Assert.Equal(NoError, client.Write(0x910, 1, Payload(curve)));
                        // Still running after two seconds: the viewer came up with its window.
                        Assert.False(Process.GetProcessById(process().Id).WaitForExit(2000));
                        // The Schraubkurve viewer knows only load and hide.
                        Assert.Equal(DeviceInvalidOffset, client.Write(0x910, 3, new byte[0]));

                        // A Process object of its own: waiting on the plug-in's would raise its Exited handler on this thread too.
                        var started = Process.GetProcessById(process().Id);
                        Assert.Equal(NoError, client.Write(0x910, 2, new byte[0]));
                        Assert.True(started.WaitForExit(10000));
                    }
                    finally
                    {
                        try { process()?.Kill(); } catch (Exception) { }
                    }
                }
            }
        }

        private static byte[] Payload(string path) => new StShowWindow
        {
            Path = path, Language = "english", DefaultPath = Path.GetTempPath(), XPos = 1, YPos = 1, Width = 800, Height = 600
        }.ToByteArray();
    }
}
