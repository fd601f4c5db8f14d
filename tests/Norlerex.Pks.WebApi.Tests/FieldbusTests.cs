using System.IO.Abstractions;
using System.Text;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using ModbusSlaveStandIn;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Fieldbus.Api;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure;

namespace Norlerex.Pks.WebApi.Tests;

/// <summary>
/// The fieldbus settings job against the Modbus slave stand-in on a socat pseudo-terminal, with the services
/// joined by the product's own Fieldbus registration. Enabling the UART writes /sys on the device: the file
/// system the product takes opens files under a temporary folder here. The collection's fixture puts
/// stubs/device-os (setserial) first on PATH.
/// </summary>
[Collection("PksWebApi")]
public sealed class FieldbusTests : IDisposable
{
    private const string UartSlots = "/sys/devices/bone_capemgr.9/slots";
    private readonly string Root = Directory.CreateTempSubdirectory("pks-fieldbus-").FullName;
    private readonly string ProductSide = Path.Combine(Path.GetTempPath(), $"pks-fieldbus-{Guid.NewGuid():N}-a");
    private readonly System.Diagnostics.Process Socat;
    private readonly ModbusSlave Module;

    public FieldbusTests()
    {
        var moduleSide = ProductSide[..^1] + "b";
        Socat = System.Diagnostics.Process.Start("socat", $"pty,raw,echo=0,link={ProductSide} pty,raw,echo=0,link={moduleSide}");
        for (var i = 0; i < 100 && !(File.Exists(ProductSide) && File.Exists(moduleSide)); i++) Thread.Sleep(50);
        Module = new ModbusSlave(moduleSide);
        Environment.SetEnvironmentVariable("NORLEREX_PKS_FIELDBUS_PORT", ProductSide);
    }

    [Fact]
    public async Task FieldbusSettingsAreReadFromTheModuleOverModbus()
    {
        Module.Registers[59] = 21; // PROFINET
        Module.Registers[2] = 0x5678; // serial number, least significant register first
        Module.Registers[3] = 0x1234;
        Module.Registers[583] = 10; // 192.168.0.10, bytes in reverse order
        Module.Registers[584] = 168 | 192 << 8;
        Module.Registers[315] = 5;
        FieldBusFunctions.ByteArrayToUShortArray(Encoding.ASCII.GetBytes("pks-1")).CopyTo(Module.Registers, 317);
        Directory.CreateDirectory(Path.GetDirectoryName(Root + UartSlots)!);
        File.WriteAllText(Root + UartSlots, "");
        var services = new ServiceCollection().AddSingleton<IFileSystem>(new RootedFileSystem(Root));
        new Infrastructure.Startup.Registrations.Fieldbus().Register(services);
        using var provider = services.BuildServiceProvider();
        using var scope = provider.CreateScope();
        var fieldBus = scope.ServiceProvider.GetRequiredService<IFieldBus>();

        await fieldBus.StartFieldBus();
        Assert.True(SpinWait.SpinUntil(() => fieldBus.IsFieldbusAvailable, 10000));
        var result = await ActivatorUtilities.CreateInstance<FieldbusSettingController>(scope.ServiceProvider).Get();

        var settings = Assert.IsType<FieldbusSettingDto>(Assert.IsType<OkObjectResult>(result).Value);
        Assert.Equal(FbEthernetType.FbTypeProfinet, settings.FieldbusEthernetType);
        Assert.Equal("192.168.0.10", settings.IpAddress);
        Assert.Equal("pks-1", settings.StationName);
        Assert.Equal(0x12345678, settings.SerialNumber);
        Assert.Equal("BB-UART1", File.ReadAllText(Root + UartSlots));
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("NORLEREX_PKS_FIELDBUS_PORT", null);
        Module.Dispose();
        Socat.Kill();
    }

    private sealed class RootedFileSystem(string root) : FileSystem
    {
        public override IFile File => new RootedFile(this, root);
    }

    private sealed class RootedFile(IFileSystem fileSystem, string root) : FileWrapper(fileSystem)
    {
        public override FileSystemStream Open(string path, FileMode mode) => base.Open(root + path, mode);
    }
}
