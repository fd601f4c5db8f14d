using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Norlerex.DCON.Server.Tests
{
    /// <summary>README's start of the built program on this machine, whose demo the fixture started.</summary>
    [Collection("Server")]
    public class ProgramStartTests
    {
        [Fact]
        public void ReadmeStart_InTheDemo_AnswersDeviceInfo_AndConvertsAGraphFileWithBin2Csv()
        {
            var configuration = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
            var routerPort = ServerFixture.FreePort();
            var graph = Path.Combine(Path.GetTempPath(), "dcon-" + Guid.NewGuid().ToString("N") + ".ffs");
            var start = new ProcessStartInfo("mono", "Norlerex.DCON.Server.exe port=27000")
            {
                WorkingDirectory = Path.Combine(ServerFixture.RepositoryFolder, "Norlerex.DCON.Server", "bin", configuration, "net48"),
                UseShellExecute = false
            };
            start.EnvironmentVariables["ADS_ROUTER_PORT"] = routerPort.ToString();
            start.EnvironmentVariables["BIN2CSV_LOG"] = graph + ".log";
            using (var server = Process.Start(start))
            {
                try
                {
                    for (var wait = 0; ; wait++)
                    {
                        try
                        {
                            using (var plc = new AdsClient(routerPort, ServerFixture.AmsPort))
                            {
                                var (result, answer) = plc.Request(1, new byte[0]);
                                Assert.Equal(0u, result);
                                answer.ReadBytes(4);
                                Assert.StartsWith("NORLEREX Connect", Encoding.ASCII.GetString(answer.ReadBytes(16)));

                                var request = new byte[255 + 4];
                                Encoding.ASCII.GetBytes(graph).CopyTo(request, 0);
                                Assert.Equal(0u, plc.Write(0x912, 2, request));
                                Assert.StartsWith("bin2csv " + graph, File.ReadAllText(graph + ".log"));
                                Assert.Equal("0,0,0,0", File.ReadAllText(Path.ChangeExtension(graph, ".csv")).Trim());
                                return;
                            }
                        }
                        catch (SocketException) when (wait < 600 && !server.HasExited)
                        {
                            Thread.Sleep(100);
                        }
                    }
                }
                finally
                {
                    if (!server.HasExited) server.Kill();
                    File.Delete(graph);
                    File.Delete(graph + ".log");
                    File.Delete(Path.ChangeExtension(graph, ".csv"));
                }
            }
        }

        [Fact]
        public void Settings_FromAnEmptySettingsFile_AreTheDefaults()
        {
            // An empty file is what a save cut short leaves.
            var file = Path.Combine(Path.GetTempPath(), "dcon-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, "");
            try
            {
                Assert.Equal("en", Infrastructure.ApplicationSettings.Load(file).Language);
            }
            finally
            {
                // Saving goes to the program's settings file again.
                Infrastructure.ApplicationSettings.Load(Program.ApplicationSettingsFile);
                File.Delete(file);
            }
        }
    }
}
