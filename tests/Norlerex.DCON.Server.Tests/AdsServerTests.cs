using System;
using System.IO;
using System.Text;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using Xunit;

namespace Norlerex.DCON.Server.Tests
{
    [Collection("Server")]
    public class AdsServerTests
    {
        private const uint NoError = 0, DeviceServiceNotSupported = 0x701, DeviceInvalidGroup = 0x702, DeviceInvalidAccess = 0x704, DeviceLicenseNotFound = 0x724;
        private readonly ServerFixture Fixture;

        public AdsServerTests(ServerFixture fixture)
        {
            Fixture = fixture;
        }

        [Fact]
        public void ReadDeviceInfo_IsAnsweredOverLoopback()
        {
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                var (result, answer) = client.Request(1, new byte[0]);

                Assert.Equal(NoError, result);
                Assert.Equal(1, answer.ReadByte());
                answer.ReadBytes(3);
                Assert.StartsWith("NORLEREX Connect", Encoding.ASCII.GetString(answer.ReadBytes(16)));
            }
        }

        [Fact]
        public void SlotCommands_CreateTheControllersDevice_RouteItsRequests_AndDeleteIt()
        {
            using (new ControllerPage("DCON Test Device"))
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                Assert.Equal(NoError, client.Write(0x3000, 1, AdsClient.PlcString("127.0.0.1")));
                Assert.Equal("DCON Test Device", Fixture.Server.GetDevices()[3].Name);

                var (result, data) = client.Read(0x3800, 7, 100);
                Assert.Equal(NoError, result);
                Assert.Equal("slot 3 group 3800 offset 7", Encoding.ASCII.GetString(data));

                Assert.Equal(NoError, client.Write(0x3000, 2, new byte[0]));
                Assert.False(Fixture.Server.GetDevices().ContainsKey(3));
                Assert.Equal(DeviceInvalidAccess, client.Read(0x3800, 7, 100).Result);
            }
        }

        [Fact]
        public void UnknownSlotGroupOrSlotCommand_IsAnsweredWithItsErrorCode()
        {
            using (var client = new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort))
            {
                Assert.Equal(DeviceInvalidAccess, client.Read(0x5010, 1, 4).Result);
                Assert.Equal(DeviceInvalidGroup, client.ReadWrite(0x10099, 0, 4, new byte[4]).Result);
                Assert.Equal(DeviceServiceNotSupported, client.Write(0x8000, 7, new byte[0]));
            }
        }

        [Fact]
        public void LicenseCheck_RefusesALicensedPlugInOnceTheDemoHasExpired()
        {
            var clock = typeof(DefaultLicenceProvider).GetField("DateTimeProvider", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var device = new TestDevice(new MessageBuffer());
            var error = AdsErrorCode.NoError;
            Assert.Same(device, AdsServer.LicenseCheck(device, ref error));

            var today = clock.GetValue(Program.DefaultLicenceProvider);
            clock.SetValue(Program.DefaultLicenceProvider, new Clock { CurrentDateTime = DateTime.Now.AddDays(31) });
            try
            {
                Assert.Null(AdsServer.LicenseCheck(device, ref error));
                Assert.Equal(DeviceLicenseNotFound, (uint)error);
            }
            finally
            {
                clock.SetValue(Program.DefaultLicenceProvider, today);
            }
        }

        private sealed class Clock : IDateTimeProvider
        {
            public DateTime CurrentDateTime { get; set; }
        }
    }
}
