using System;
using System.IO;
using System.Reflection;
using System.Text;
using AstControllerStandIn;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Tests;
using Xunit;

namespace Norlerex.ADSHttp.Tests
{
    /// <summary>The server of the DCON tests, with the AST plug-ins in its Plugins folder as the build puts them.</summary>
    public sealed class PlugInServerFixture : IDisposable
    {
        public PlugInServerFixture()
        {
            var plugins = Directory.CreateDirectory(Program.PluginsFolder).FullName;
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Norlerex.ADSHttp*_Plugin.dll"))
                File.Copy(file, Path.Combine(plugins, Path.GetFileName(file)), true);
            Server = new ServerFixture();
        }

        public ServerFixture Server { get; }

        public void Dispose() => Server.Dispose();
    }

    /// <summary>The controller stand-in binds port 80, where the plug-ins address a controller: one test at a time.</summary>
    [CollectionDefinition("Port 80")]
    public sealed class Port80Collection : ICollectionFixture<PlugInServerFixture>
    {
    }

    [Collection("Port 80")]
    public class AstPlugInTests
    {
        private const uint NoError = 0, DeviceInvalidData = 0x706, DeviceLicenseNotFound = 0x724;
        private readonly PlugInServerFixture Fixture;

        public AstPlugInTests(PlugInServerFixture fixture)
        {
            Fixture = fixture;
        }

        /// <summary>
        /// The page title picks the plug-in for slot 3; a version read comes from the controller's page and a
        /// system parameter write (by its index) lands in the controller's settings.
        /// </summary>
        [Theory]
        [InlineData("AST10", 1u, 3u)]
        [InlineData("AST11", 1u, 3u)]
        [InlineData("AST40", 4u, 10u)]
        [InlineData("ComCenter 10", 1u, 3u)]
        public void Device_IsCreatedFromThePageTitle_AndReadsAndWritesTheController(string platform, uint versionIndex, uint pos1Index)
        {
            using (var controller = new AstController(platform, 80).WithPluginPages())
            using (var client = new AdsClient(Fixture.Server.RouterPort, ServerFixture.AmsPort))
            {
                Assert.Equal(NoError, client.Write(0x3000, 1, AdsClient.PlcString("127.0.0.1")));
                try
                {
                    Assert.Equal(platform, Fixture.Server.Server.GetDevices()[3].Name);

                    var (result, data) = client.Read(0x3100, versionIndex, 100);
                    Assert.Equal(NoError, result);
                    Assert.Equal("V1.0.0\0", Encoding.UTF8.GetString(data));

                    Assert.Equal(NoError, client.Write(0x3300, pos1Index, AdsClient.PlcString("42")));
                    Assert.Equal("42", controller.Settings["pos1"]);
                }
                finally
                {
                    client.Write(0x3000, 2, new byte[0]);
                }
            }
        }

        /// <summary>
        /// Tool data (by name) and the clock come from the controller's pages; a program backup taken from the
        /// controller brings back a program it has lost, whose info is then read from its page.
        /// </summary>
        [Theory]
        [InlineData("AST11")]
        [InlineData("AST40")]
        public void ReadsToolDataAndClock_AndBacksUpAndRestoresThePrograms(string platform)
        {
            var backup = Path.Combine(Path.GetTempPath(), platform + "-programs.bak");
            using (var controller = new AstController(platform, 80).WithPluginPages())
            using (var client = new AdsClient(Fixture.Server.RouterPort, ServerFixture.AmsPort))
            {
                Assert.Equal(NoError, client.Write(0x3000, 1, AdsClient.PlcString("127.0.0.1")));
                try
                {
                    Assert.Equal("EC-Tool 30\0", Encoding.UTF8.GetString(client.ReadWrite(0x3505, 0, 100, AdsClient.PlcString("WZ_SchrauberTyp")).Data));

                    controller.Clock = new DateTime(2026, 1, 2, 3, 4, 5);
                    Assert.StartsWith("02.01.2026 03:04:0", Encoding.UTF8.GetString(client.Read(0x3010, 0, 100).Data));

                    var program = controller.DataRoot + "/programs/1.prg";
                    controller.PutFile(program, Encoding.ASCII.GetBytes("head_title=Wheel\nhead_dir=1\ntorqueunit=0\np01_block=6\np01_num=1\n"));
                    Assert.Equal(NoError, client.Write(0x3720, 0, AdsClient.PlcString(backup)));
                    controller.Files.Remove(program);
                    Assert.Equal(NoError, client.Write(0x3730, 0, AdsClient.PlcString(backup)));
                    Assert.Equal("Wheel", Encoding.ASCII.GetString(client.Read(0x3902, 1, 100).Data, 0, 17).TrimEnd('\0'));
                }
                finally
                {
                    client.Write(0x3000, 2, new byte[0]);
                }
            }
        }

        /// <summary>A program restore that the controller no longer answers (it was switched off) is reported as failed.</summary>
        [Theory]
        [InlineData("AST11")]
        [InlineData("AST40")]
        public void RestoreOfThePrograms_FailsWhenTheControllerDoesNotAnswer(string platform)
        {
            var backup = Path.Combine(Path.GetTempPath(), platform + "-programs.bak");
            File.WriteAllText(backup, "{}");
            using (var client = new AdsClient(Fixture.Server.RouterPort, ServerFixture.AmsPort))
            {
                using (new AstController(platform, 80).WithPluginPages())
                {
                    Assert.Equal(NoError, client.Write(0x3000, 1, AdsClient.PlcString("127.0.0.1")));
                }
                try
                {
                    Assert.Equal(DeviceInvalidData, client.Write(0x3730, 0, AdsClient.PlcString(backup)));
                }
                finally
                {
                    client.Write(0x3000, 2, new byte[0]);
                }
            }
        }

        /// <summary>AST10 shows its choice settings as selected form values; they are read by name.</summary>
        [Fact]
        public void Ast10Device_ReadsItsChoiceSettings()
        {
            using (var controller = new AstController("AST10", 80).WithPluginPages())
            using (var client = new AdsClient(Fixture.Server.RouterPort, ServerFixture.AmsPort))
            {
                controller.Settings["torqueunit"] = "2";
                Assert.Equal(NoError, client.Write(0x3000, 1, AdsClient.PlcString("127.0.0.1")));
                try
                {
                    Assert.Equal("2\0", Encoding.UTF8.GetString(client.ReadWrite(0x3605, 0, 100, AdsClient.PlcString("torqueunit")).Data));
                }
                finally
                {
                    client.Write(0x3000, 2, new byte[0]);
                }
            }
        }

        /// <summary>AST12 works on the REST API: the clock is read and set through the date and time settings.</summary>
        [Fact]
        public void Ast12Device_ReadsAndSetsTheControllersClockOverRest()
        {
            using (var controller = new AstController("AST12", 80, 8081).WithPluginPages())
            using (var client = new AdsClient(Fixture.Server.RouterPort, ServerFixture.AmsPort))
            {
                controller.RestData["/api/v1.0/settings/datetime"] = "{\"DateTimeSetBy\":\"Manual\",\"CurrentDateTime\":\"2026-01-02T03:04:05\"}";
                Assert.Equal(NoError, client.Write(0x3000, 1, AdsClient.PlcString("127.0.0.1;admin;secret")));
                try
                {
                    Assert.Equal("AST12", Fixture.Server.Server.GetDevices()[3].Name);

                    var (result, data) = client.Read(0x3010, 0, 100);
                    Assert.Equal(NoError, result);
                    Assert.Equal("02.01.2026 03:04:05\0", Encoding.UTF8.GetString(data));

                    Assert.Equal(NoError, client.Write(0x3010, 0, AdsClient.PlcString("05.06.2027 07:08:09")));
                    Assert.Contains("2027-06-05T07:08:09", controller.RestData["/api/v1.0/settings/datetime"]);
                }
                finally
                {
                    client.Write(0x3000, 2, new byte[0]);
                }
            }
        }

        /// <summary>The AST plug-ins are licensed through the server's licence check: after the demo no device is made.</summary>
        [Fact]
        public void CreateDevice_RefusesTheAstPlugInOnceTheDemoHasExpired()
        {
            var clock = typeof(DefaultLicenceProvider).GetField("DateTimeProvider", BindingFlags.Instance | BindingFlags.NonPublic);
            var today = clock.GetValue(Program.DefaultLicenceProvider);
            using (new AstController("AST40", 80).WithPluginPages())
            using (var client = new AdsClient(Fixture.Server.RouterPort, ServerFixture.AmsPort))
            {
                clock.SetValue(Program.DefaultLicenceProvider, new Clock { CurrentDateTime = DateTime.Now.AddDays(31) });
                try
                {
                    Assert.Equal(DeviceLicenseNotFound, client.Write(0x3000, 1, AdsClient.PlcString("127.0.0.1")));
                    Assert.False(Fixture.Server.Server.GetDevices().ContainsKey(3));
                }
                finally
                {
                    clock.SetValue(Program.DefaultLicenceProvider, today);
                }
            }
        }

        /// <summary>
        /// ASTUPLD replaces all programs of the controller with the file's; a controller of another type than
        /// the one named is refused with -4.
        /// </summary>
        [Fact]
        public void Astupld_UploadsTheProgramFile_AndRefusesAnotherControllerType()
        {
            var file = Path.Combine(Path.GetTempPath(), "programs.tar.gz");
            File.WriteAllBytes(file, Encoding.ASCII.GetBytes("program 1"));
            using (var controller = new AstController("AST40", 80).WithPluginPages())
            {
                controller.PutFile("/norlerex/programs/old.prg", new byte[1]);

                Assert.Equal(0, Astupld("127.0.0.1", "AST40", file));
                Assert.False(controller.Files.ContainsKey("/norlerex/programs/old.prg"));
                Assert.Equal("program 1", Encoding.ASCII.GetString(controller.Files["/norlerex/programs/backup.tar.gz"].Data));

                Assert.Equal(-4, Astupld("127.0.0.1", "AST10", file));
            }
        }

        /// <summary>ASTUPLD finds the AST12 plug-in too: the controller's programs give way to the uploaded file.</summary>
        [Fact]
        public void Astupld_UploadsTheFileToAnAst12()
        {
            var file = Path.Combine(Path.GetTempPath(), "ast12-programs.tar.gz");
            File.WriteAllBytes(file, Encoding.ASCII.GetBytes("program 1"));
            using (var controller = new AstController("AST12", 80, 8081).WithPluginPages())
            {
                controller.RestData["/api/v1.0/screwdrivingsequences/1"] = "{\"SequenceTitle\":\"Old\"}";

                Assert.Equal(0, Astupld("127.0.0.1", "AST12", file));
                Assert.False(controller.RestData.ContainsKey("/api/v1.0/screwdrivingsequences/1"));
                Assert.Equal("program 1", Encoding.ASCII.GetString(controller.Files["/backup/ast12-programs.tar.gz"].Data));
            }
        }

        /// <summary>The built ASTUPLD.exe as its own process; its exit code as the shell sees it (-4 is 252).</summary>
        private static int Astupld(params string[] args)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ASTUPLD.exe");
            using (var process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", $"\"{exe}\" " + string.Join(" ", args)) { UseShellExecute = false }))
            {
                process.WaitForExit();
                return (sbyte)process.ExitCode;
            }
        }

        private sealed class Clock : IDateTimeProvider
        {
            public DateTime CurrentDateTime { get; set; }
        }
    }
}
