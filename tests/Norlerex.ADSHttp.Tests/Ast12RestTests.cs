using System;
using System.IO;
using System.Text;
using AstControllerStandIn;
using Norlerex.DCON.Server.Tests;
using Xunit;

namespace Norlerex.ADSHttp.Tests
{
    /// <summary>AST12's groups on the controller's REST services, through the server's device in slot 3.</summary>
    [Collection("Port 80")]
    public class Ast12RestTests
    {
        private const uint NoError = 0, DeviceNotFound = 0x70C;
        private const string Program1 = "{\"SequenceNumber\":1,\"SequenceTitle\":\"Wheel\",\"DirectionChange\":0,\"SequenceSteps\":[{\"StepType\":\"FastenTorque\"}]}";
        private readonly PlugInServerFixture Fixture;

        public Ast12RestTests(PlugInServerFixture fixture)
        {
            Fixture = fixture;
        }

        private void WithAst12(Action<AstController, AdsClient> test)
        {
            using (var controller = new AstController("AST12", 80, 8081).WithPluginPages())
            using (var client = new AdsClient(Fixture.Server.RouterPort, ServerFixture.AmsPort))
            {
                controller.RestData["/api/v1.0/systemoverview/systemdata"] = "[{\"Key\":\"SerialNumber\",\"Value\":\"4711\"},{\"Key\":\"SoftwareVersion\",\"Value\":\"V12.3\"}]";
                controller.RestData["/api/v1.0/systemoverview/tooldata"] = "[{\"Key\":\"ToolType\",\"Value\":\"EC-Tool 30\"}]";
                controller.RestData["/api/v1.0/screwdrivingsequences/1"] = Program1;
                Assert.Equal(NoError, client.Write(0x3000, 1, AdsClient.PlcString("127.0.0.1;admin;secret")));
                try
                {
                    test(controller, client);
                }
                finally
                {
                    client.Write(0x3000, 2, new byte[0]);
                }
            }
        }

        /// <summary>
        /// Version entries are those whose key names a version, system entries are read by position or key, tool
        /// entries by key; a program's sequence becomes its program info, and a program the controller lacks is not found.
        /// </summary>
        [Fact]
        public void ReadsVersionToolAndSystemData_AndProgramInfo()
        {
            WithAst12((controller, client) =>
            {
                Assert.Equal("V12.3\0", Encoding.UTF8.GetString(client.Read(0x3400, 1, 100).Data));
                Assert.Equal("4711\0", Encoding.UTF8.GetString(client.Read(0x3300, 1, 100).Data));
                Assert.Equal("V12.3\0", Encoding.UTF8.GetString(client.ReadWrite(0x3605, 0, 100, AdsClient.PlcString("SOFTWAREVERSION")).Data));
                Assert.Equal("EC-Tool 30\0", Encoding.UTF8.GetString(client.ReadWrite(0x3505, 0, 100, AdsClient.PlcString("tooltype")).Data));

                var (result, info) = client.Read(0x3902, 1, 100);
                Assert.Equal(NoError, result);
                Assert.Equal("Wheel", Encoding.ASCII.GetString(info, 0, 17).TrimEnd('\0'));
                Assert.Equal(1, BitConverter.ToUInt16(info, 19));
                Assert.Equal(new byte[] { 6, 6, 0, 0 }, new ArraySegment<byte>(info, 21, 4));

                var (resultEx, infoEx) = client.Read(0x3903, 1, 10000);
                Assert.Equal(NoError, resultEx);
                Assert.Equal("Wheel", Encoding.ASCII.GetString(infoEx, 0, 17).TrimEnd('\0'));
                Assert.Equal(DeviceNotFound, client.Read(0x3903, 9, 10000).Result);
            });
        }

        /// <summary>
        /// Fieldbus settings are read as the PLC's struct, written as the controller's settings of their type (after
        /// the controller no longer reports flashing), and read back.
        /// </summary>
        [Fact]
        public void ReadsWritesAndReadsBackTheFieldbusSettings()
        {
            WithAst12((controller, client) =>
            {
                controller.RestData["/api/v1.0/settings/fieldbus"] = "{\"FieldbusMode\":\"fbNetwork\",\"FieldbusFieldbusType\":\"fbNoFieldbusModule\"," +
                    "\"FieldbusEthernetType\":\"fbTypeProfinet\",\"IpAddress\":\"192.168.0.10\",\"Subnet\":\"255.255.255.0\",\"Gateway\":\"192.168.0.1\",\"StationName\":\"ast12\"}";
                controller.RestData["/api/v1.0/settings/fieldbusstatus"] = "{\"IsFlashing\":false}";

                var (result, read) = client.Read(0x3700, 0, 80);
                Assert.Equal(NoError, result);
                Assert.Equal(new byte[] { 2, 0, 0, 0, 3, 0 }, new ArraySegment<byte>(read, 0, 6));
                Assert.Equal("192.168.0.10", Encoding.ASCII.GetString(read, 6, 17).TrimEnd('\0'));
                Assert.Equal("ast12", Encoding.ASCII.GetString(read, 63, 17).TrimEnd('\0'));

                var write = new byte[84];
                write[0] = 2;
                write[4] = 2;
                Encoding.ASCII.GetBytes("10.0.0.5").CopyTo(write, 6);
                write[57] = 1;
                BitConverter.GetBytes(5000).CopyTo(write, 80);
                Assert.Equal(NoError, client.Write(0x3100, 0, write));
                Assert.Contains("\"fbTypeEthernetIP\"", controller.RestData["/api/v1.0/settings/fieldbus"]);

                (result, read) = client.Read(0x3700, 0, 80);
                Assert.Equal(NoError, result);
                Assert.Equal(new byte[] { 2, 0, 0, 0, 2, 0 }, new ArraySegment<byte>(read, 0, 6));
                Assert.Equal("10.0.0.5", Encoding.ASCII.GetString(read, 6, 17).TrimEnd('\0'));
                Assert.Equal(new byte[] { 1, 0 }, new ArraySegment<byte>(read, 57, 2));
            });
        }

        /// <summary>A general setting is read by its name and written as the controller's settings with that one value changed.</summary>
        [Fact]
        public void ReadsAndWritesAGeneralSetting()
        {
            WithAst12((controller, client) =>
            {
                controller.RestData["/api/v1.0/settings/general"] = "{\"DeviceName\":\"Station 1\",\"SystemLanguage\":\"de\",\"TorqueUnit\":\"Nm\"}";
                Assert.Equal("Station 1\0", Encoding.UTF8.GetString(client.ReadWrite(0x3055, 0, 100, AdsClient.PlcString("DeviceName")).Data));

                var pair = new byte[512];
                Encoding.ASCII.GetBytes("DeviceName").CopyTo(pair, 0);
                Encoding.ASCII.GetBytes("Station 2").CopyTo(pair, 256);
                Assert.Equal(NoError, client.Write(0x3050, 0, pair));
                Assert.Contains("\"Station 2\"", controller.RestData["/api/v1.0/settings/general"]);
                Assert.Contains("\"de\"", controller.RestData["/api/v1.0/settings/general"]);
            });
        }

        /// <summary>The actual values are the controller's CSV file of them.</summary>
        [Fact]
        public void ReadsTheActualValuesAsCsv()
        {
            WithAst12((controller, client) =>
            {
                controller.PutFile("/processdata/finaldata/actual.csv", Encoding.UTF8.GetBytes("1;2.5;720\n"));
                Assert.Equal("1;2.5;720\n\0", Encoding.UTF8.GetString(client.Read(0x3800, 0, 100).Data));
            });
        }

        /// <summary>Restoring the default settings keeps the network settings at offset 1 and resets them at offset 0.</summary>
        [Fact]
        public void RestoresTheDefaultSettings_KeepingTheNetworkSettingsAtOffset1()
        {
            WithAst12((controller, client) =>
            {
                controller.RestDefaults["/api/v1.0/settings/general"] = "{\"DeviceName\":\"AST12\"}";
                controller.RestDefaults["/api/v1.0/settings/network"] = "{\"Dhcp\":true}";
                controller.RestData["/api/v1.0/settings/general"] = "{\"DeviceName\":\"Line 4\"}";
                controller.RestData["/api/v1.0/settings/network"] = "{\"Dhcp\":false}";

                Assert.Equal(NoError, client.Write(0x3740, 1, new byte[0]));
                Assert.Equal("{\"DeviceName\":\"AST12\"}", controller.RestData["/api/v1.0/settings/general"]);
                Assert.Equal("{\"Dhcp\":false}", controller.RestData["/api/v1.0/settings/network"]);

                Assert.Equal(NoError, client.Write(0x3740, 0, new byte[0]));
                Assert.Equal("{\"Dhcp\":true}", controller.RestData["/api/v1.0/settings/network"]);
            });
        }

        /// <summary>
        /// A backup the controller makes is downloaded to a file; a restore of the screw programs hands the file back
        /// and the controller takes only its programs; a restart request reaches the controller.
        /// </summary>
        [Fact]
        public void BacksUpAndRestoresThePrograms_AndRestartsTheController()
        {
            var backup = Path.Combine(Path.GetTempPath(), "ast12-backup.json");
            WithAst12((controller, client) =>
            {
                controller.RestData["/api/v1.0/settings/network"] = "{\"Dhcp\":true}";
                Assert.Equal(NoError, client.Write(0x3720, 0, AdsClient.PlcString(backup)));
                controller.RestData["/api/v1.0/screwdrivingsequences/1"] = "{\"SequenceTitle\":\"Changed\"}";
                controller.RestData["/api/v1.0/settings/network"] = "{\"Dhcp\":false}";

                Assert.Equal(NoError, client.Write(0x3730, 0, AdsClient.PlcString(backup)));
                Assert.Contains("Wheel", controller.RestData["/api/v1.0/screwdrivingsequences/1"]);
                Assert.Contains("false", controller.RestData["/api/v1.0/settings/network"]);

                Assert.Equal(NoError, client.Write(0x3950, 0, new byte[0]));
                Assert.Equal(1, controller.Restarts);
            });
        }
    }
}
