using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Norlerex.Smart.WebApi;
using Norlerex.Smart.WebApi.Infrastructure.Configuration.AppSettings;

namespace Norlerex.Smart.WebApi.Tests;

/// <summary>
/// Starts the WebApi once, as Program builds it, on 127.0.0.1 and free ports, with stubs/device-os
/// first on PATH and a temporary data folder; the OPC UA server is moved to a free port too.
/// </summary>
public sealed class SmartWebApiHost : IAsyncLifetime
{
    private readonly string DataFolder = Path.Combine(Path.GetTempPath(), "smart-data-" + Guid.NewGuid().ToString("N")) + "/";

    public IHost Host { get; private set; }
    public HttpClient Client { get; private set; }
    public int OpcPort { get; } = FreePort();
    public int HttpsPort { get; } = FreePort();

    public async Task InitializeAsync()
    {
        PutDeviceOsStandInFirstOnPath();
        Environment.SetEnvironmentVariable("NORLEREX_SMART_DATA_FOLDER", DataFolder);
        var httpPort = FreePort();
        var args = new[] { "--Data:ApiListenAddress=127.0.0.1", $"--Data:ApiHttpPort={httpPort}", $"--Data:ApiHttpsPort={HttpsPort}" };
        var configuration = new ConfigurationBuilder().AddCommandLine(args).Build();
        typeof(Program).GetField("AppSettingsConfiguration", BindingFlags.NonPublic | BindingFlags.Static)!
            .SetValue(null, new AppSettingsConfiguration(configuration));

        Host = Program.CreateHostBuilder(args).Build();
        await Host.StartAsync();
        Client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{httpPort}/api/v1.0/") };
        var moved = await Client.PostAsJsonAsync("procedure/settings", new { AutoStartServer = true, ServerPort = OpcPort, IpAddressOrHostname = "127.0.0.1" });
        moved.EnsureSuccessStatusCode();
    }

    public async Task DisposeAsync()
    {
        Client?.Dispose();
        if (Host != null) await Host.StopAsync();
        Directory.Delete(DataFolder, true);
    }

    private static void PutDeviceOsStandInFirstOnPath()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Norlerex.sln"))) root = root.Parent!;
        var standIn = Path.Combine(root.FullName, "stubs", "device-os");
        Environment.SetEnvironmentVariable("PATH", standIn + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

        var which = Process.Start(new ProcessStartInfo("/bin/bash", "-c \"command -v reboot\"") { RedirectStandardOutput = true })!;
        var resolved = which.StandardOutput.ReadToEnd().Trim();
        which.WaitForExit();
        if (!resolved.StartsWith(standIn, StringComparison.Ordinal))
            throw new InvalidOperationException($"reboot resolves to '{resolved}', not to the stand-in: refusing to start.");
    }

    internal static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

[CollectionDefinition("WebApi")]
public sealed class WebApiCollection : ICollectionFixture<SmartWebApiHost>
{
}
