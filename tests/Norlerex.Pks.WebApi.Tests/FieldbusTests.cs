using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure;

namespace Norlerex.Pks.WebApi.Tests;

/// <summary>
/// The fieldbus settings job through the WebApi against the Modbus slave stand-in the collection's fixture
/// starts (stubs/device-os's setserial reports the port as a UART). Enabling the UART writes /sys on the
/// device: there the file system the product takes opens files under a temporary folder.
/// </summary>
[Collection("PksWebApi")]
public sealed class FieldbusTests(PksWebApiHost api)
{
    [Fact]
    public async Task FieldbusSettingsAreReadFromTheModuleWrittenAndReadBack()
    {
        var module = api.FieldbusModule;
        module.Registers[2] = 0x5678; // serial number, least significant register first
        module.Registers[3] = 0x1234;
        module.Registers[583] = 10; // 192.168.0.10, bytes in reverse order
        module.Registers[584] = 168 | 192 << 8;
        module.Registers[315] = 5;
        FieldBusFunctions.ByteArrayToUShortArray(Encoding.ASCII.GetBytes("pks-1")).CopyTo(module.Registers, 317);
        Assert.True(SpinWait.SpinUntil(() => api.Host.Services.GetRequiredService<IFieldBus>().IsFieldbusAvailable, 10000));

        var read = await api.Client.GetFromJsonAsync<JsonElement>("settings/fieldbus");
        Assert.Equal("FbTypeProfinet", read.GetProperty("FieldbusEthernetType").GetString());
        Assert.Equal("192.168.0.10", read.GetProperty("IpAddress").GetString());
        Assert.Equal("pks-1", read.GetProperty("StationName").GetString());
        Assert.Equal(0x12345678, read.GetProperty("SerialNumber").GetInt64());

        var posted = await api.Client.PostAsJsonAsync("settings/fieldbus", new { IpAddress = "192.168.0.20", Subnet = "255.255.255.0", StationName = "pks-2" })
            .WaitAsync(TimeSpan.FromSeconds(20));
        Assert.Equal(HttpStatusCode.OK, posted.StatusCode);
        var back = await api.Client.GetFromJsonAsync<JsonElement>("settings/fieldbus");
        Assert.Equal("192.168.0.20", back.GetProperty("IpAddress").GetString());
        Assert.Equal("255.255.255.0", back.GetProperty("Subnet").GetString());
        Assert.Equal("pks-2", back.GetProperty("StationName").GetString());
    }

    [Fact]
    public async Task APortSetserialDoesNotReportGetsTheUartEnabledFirst()
    {
        const string uartSlots = "/sys/devices/bone_capemgr.9/slots";
        var root = Directory.CreateTempSubdirectory("pks-fieldbus-").FullName;
        Directory.CreateDirectory(Path.GetDirectoryName(root + uartSlots)!);
        File.WriteAllText(root + uartSlots, "");
        var port = Environment.GetEnvironmentVariable("NORLEREX_PKS_FIELDBUS_PORT");
        Environment.SetEnvironmentVariable("NORLEREX_PKS_FIELDBUS_PORT", root + "/dev/ttyS1");
        try
        {
            var functions = new FieldBusFunctions(new RootedFileSystem(root));
            await Assert.ThrowsAsync<UnauthorizedAccessException>(functions.InitFieldBus);
            Assert.Equal("BB-UART1", File.ReadAllText(root + uartSlots));
            Assert.False(functions.IsFieldbusModuleAvailable);
        }
        finally
        {
            Environment.SetEnvironmentVariable("NORLEREX_PKS_FIELDBUS_PORT", port);
        }
    }
}
