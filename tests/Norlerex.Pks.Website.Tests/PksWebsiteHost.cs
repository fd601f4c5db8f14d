using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Hosting;

namespace Norlerex.Pks.Website.Tests;

/// <summary>
/// Starts the PKS WebApi in this process as its Program builds it (stubs/device-os first on PATH),
/// then the website from its own output folder as README starts it, both on 127.0.0.1 and free ports. The admin gets a fresh password and an operator is added.
/// </summary>
public sealed class PksWebsiteHost : IAsyncLifetime
{
    private IHost Api;
    private Process Website;
    private string OperatorId;
    public HttpClient ApiClient { get; private set; }
    public string WebsiteUrl { get; private set; }
    public string AdminPassword { get; } = "pw" + Random.Shared.Next(10000, 99999);
    public string OperatorName { get; } = "op" + Random.Shared.Next(10000, 99999);

    public async Task InitializeAsync()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Norlerex.sln"))) root = root.Parent!;
        var standIn = Path.Combine(root.FullName, "stubs", "device-os");
        Environment.SetEnvironmentVariable("PATH", standIn + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

        var dataFolder = Directory.CreateTempSubdirectory("pks-site-").FullName + "/";
        Environment.SetEnvironmentVariable("NORLEREX_PKS_DATA_FOLDER", dataFolder);
        // No fieldbus module here: the port is a path that does not exist, never a serial port of this machine.
        Environment.SetEnvironmentVariable("NORLEREX_PKS_FIELDBUS_PORT", dataFolder + "ttyS1");
        var apiPort = FreePort();
        Api = Norlerex.Pks.WebApi.Program.CreateHostBuilder(new[] { "--Data:ApiListenAddress=127.0.0.1", $"--Data:ApiHttpPort={apiPort}" }).Build();
        await Api.StartAsync();
        ApiClient = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{apiPort}/api/v1.0/") };
        (await ApiClient.PostAsJsonAsync("settings/users/admin/changepassword", new { Keyphrase = AdminPassword })).EnsureSuccessStatusCode();
        var created = await ApiClient.PostAsJsonAsync("settings/users", new { UserName = OperatorName, UserGroup = "Operator", IsUserActive = true });
        OperatorId = (await created.EnsureSuccessStatusCode().Content.ReadAsStringAsync()).Trim('"');
        (await ApiClient.PostAsJsonAsync($"settings/users/{OperatorId}/changepassword", new { Keyphrase = AdminPassword })).EnsureSuccessStatusCode();

        var webPort = FreePort();
        WebsiteUrl = $"http://127.0.0.1:{webPort}";
        var configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
        var dll = Path.Combine(root.FullName, "Norlerex.Pks.Website", "bin", configuration, "net10.0", "Norlerex.Pks.Website.dll");
        Website = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {WebsiteUrl} --Data:ApiBaseUrl=http://127.0.0.1:{apiPort}/api/v1.0/ --Data:ServerBasePath={WebsiteUrl}/")
            { RedirectStandardOutput = true })!;
        Website.OutputDataReceived += (_, _) => { };
        Website.BeginOutputReadLine();
        using var probe = new HttpClient();
        for (var i = 0; i < 100; i++)
        {
            try { if ((await probe.GetAsync(WebsiteUrl + "/warmup")).IsSuccessStatusCode) return; }
            catch (HttpRequestException) { }
            await Task.Delay(200);
        }
        throw new InvalidOperationException("The website did not start at " + WebsiteUrl);
    }

    /// <summary>A client of the website that keeps its cookies and does not follow redirects.</summary>
    public HttpClient NewClient() =>
        new(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(WebsiteUrl) };

    /// <summary>Posts the login form as the login page gives it, with its anti-forgery token.</summary>
    public async Task<HttpResponseMessage> Login(HttpClient client, string name, string password)
    {
        var token = Token(await client.GetStringAsync("/Account/Login/"));
        return await client.PostAsync("/Account/Login/LoginUser", new FormUrlEncodedContent(new Dictionary<string, string>
            { ["Name"] = name, ["Password"] = password, ["__RequestVerificationToken"] = token }));
    }

    public static string Token(string page) =>
        Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;

    public async Task DisposeAsync()
    {
        if (Website != null && !Website.HasExited) { Website.Kill(); await Website.WaitForExitAsync(); }
        if (OperatorId != null) await ApiClient.DeleteAsync($"settings/users/{OperatorId}");
        ApiClient?.Dispose();
        if (Api != null) await Api.StopAsync();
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

[CollectionDefinition("PksWebsite")]
public sealed class PksWebsiteCollection : ICollectionFixture<PksWebsiteHost>
{
}
