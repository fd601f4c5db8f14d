using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using ModbusSlaveStandIn;

namespace Norlerex.Pks.WebApi.Tests;

/// <summary>
/// Starts the WebApi once, as Program builds it, on 127.0.0.1 and a free port, with stubs/device-os first
/// on PATH, an empty data folder of its own, and its fieldbus port on a socat pseudo-terminal whose other end
/// the Modbus slave stand-in (a PROFINET module) serves.
/// </summary>
public sealed class PksWebApiHost : IAsyncLifetime
{
    public IHost Host { get; private set; }
    public HttpClient Client { get; private set; }
    public ModbusSlave FieldbusModule { get; private set; }
    private System.Diagnostics.Process Socat;

    public async Task InitializeAsync()
    {
        PutDeviceOsStandInFirstOnPath();
        var port = Path.Combine(Path.GetTempPath(), $"pks-fieldbus-{Guid.NewGuid():N}-");
        Socat = System.Diagnostics.Process.Start("socat", $"pty,raw,echo=0,link={port}a pty,raw,echo=0,link={port}b");
        for (var i = 0; i < 100 && !(File.Exists(port + "a") && File.Exists(port + "b")); i++) Thread.Sleep(50);
        FieldbusModule = new ModbusSlave(port + "b");
        FieldbusModule.Registers[59] = 21; // PROFINET
        Environment.SetEnvironmentVariable("NORLEREX_PKS_FIELDBUS_PORT", port + "a");
        Environment.SetEnvironmentVariable("NORLEREX_PKS_DATA_FOLDER", Directory.CreateTempSubdirectory("pks-api-").FullName + "/");
        var httpPort = FreePort();
        Host = Program.CreateHostBuilder(new[] { "--Data:ApiListenAddress=127.0.0.1", $"--Data:ApiHttpPort={httpPort}" }).Build();
        await Host.StartAsync();
        Client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{httpPort}/api/v1.0/") };
    }

    public async Task DisposeAsync()
    {
        Client?.Dispose();
        if (Host != null) await Host.StopAsync();
        FieldbusModule?.Dispose();
        Socat?.Kill();
    }

    private static void PutDeviceOsStandInFirstOnPath()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Norlerex.sln"))) root = root.Parent!;
        var standIn = Path.Combine(root.FullName, "stubs", "device-os");
        Environment.SetEnvironmentVariable("PATH", standIn + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

        var which = System.Diagnostics.Process.Start(new ProcessStartInfo("/bin/bash", "-c \"command -v reboot; command -v dd\"") { RedirectStandardOutput = true })!;
        var resolved = which.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        which.WaitForExit();
        if (resolved.Length != 2 || resolved.Any(r => !r.StartsWith(standIn, StringComparison.Ordinal)))
            throw new InvalidOperationException($"device commands resolve to '{string.Join(", ", resolved)}', not to the stand-in: refusing to start.");
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

[CollectionDefinition("PksWebApi")]
public sealed class PksWebApiCollection : ICollectionFixture<PksWebApiHost>
{
}
