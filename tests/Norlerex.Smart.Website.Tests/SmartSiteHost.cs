using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Norlerex.Smart.WebApi.Infrastructure.Configuration.AppSettings;

namespace Norlerex.Smart.Website.Tests;

/// <summary>
/// Starts the Smart WebApi and the website as their Programs build them, on 127.0.0.1 and free
/// ports, with a fresh data folder and stubs/device-os first on PATH. appsettings.json in the test
/// folder (read by both) points the website at the WebApi.
/// </summary>
public sealed class SmartSiteHost : IAsyncLifetime
{
    private IHost Api, Site;
    public IServiceProvider ApiServices => Api.Services;
    public Uri SiteAddress { get; private set; }

    public async Task InitializeAsync()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Norlerex.sln"))) root = root.Parent!;
        var standIn = Path.Combine(root.FullName, "stubs", "device-os");
        Environment.SetEnvironmentVariable("PATH", standIn + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        var which = Process.Start(new ProcessStartInfo("/bin/bash", "-c \"command -v reboot\"") { RedirectStandardOutput = true })!;
        if (!which.StandardOutput.ReadToEnd().Trim().StartsWith(standIn, StringComparison.Ordinal))
            throw new InvalidOperationException("reboot does not resolve to the stand-in: refusing to start.");
        Environment.SetEnvironmentVariable("NORLEREX_SMART_DATA_FOLDER", Directory.CreateTempSubdirectory("smart-site-").FullName + "/");

        int apiPort = FreePort(), sitePort = FreePort();
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json"), $$"""
            { "Data": { "ApiListenAddress": "127.0.0.1", "ApiHttpPort": {{apiPort}}, "ApiHttpsPort": {{FreePort()}},
              "ApiBaseUrl": "http://127.0.0.1:{{apiPort}}/api/v1.0/", "ServerBasePath": "http://127.0.0.1:{{apiPort}}/",
              "ApiVersionUrl": "/api/v1.0", "ReactJavascriptVersion": "1.0.0", "WebsiteHttpPort": {{sitePort}} } }
            """);
        var configuration = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).Build();
        typeof(WebApi.Program).GetField("AppSettingsConfiguration", BindingFlags.NonPublic | BindingFlags.Static)!
            .SetValue(null, new AppSettingsConfiguration(configuration));
        Api = WebApi.Program.CreateHostBuilder([]).Build();
        await Api.StartAsync();

        SiteAddress = new Uri($"http://127.0.0.1:{sitePort}");
        Site = Program.CreateHostBuilder(["--urls", SiteAddress.ToString()]).Build();
        await Site.StartAsync();
    }

    public async Task DisposeAsync()
    {
        if (Site != null) await Site.StopAsync();
        if (Api != null) await Api.StopAsync();
    }

    /// <summary>A browser of its own: cookies kept, redirects not followed.</summary>
    public Browser NewBrowser() => new(SiteAddress);

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

public sealed class Browser(Uri address)
{
    public HttpClient Client { get; } = new(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { BaseAddress = address };

    public async Task<string> Get(string path)
    {
        var response = await Client.GetAsync(path);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>Posts a form the way the page does: with the antiforgery token of the page it stands on.</summary>
    public async Task<HttpResponseMessage> Post(string page, string action, params (string Name, string Value)[] fields)
    {
        var token = Regex.Match(await Get(page), "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        var form = fields.Select(f => new KeyValuePair<string, string>(f.Name, f.Value)).Append(new("__RequestVerificationToken", token));
        return await Client.PostAsync(action, new FormUrlEncodedContent(form));
    }
}

[CollectionDefinition("Site")]
public sealed class SiteCollection : ICollectionFixture<SmartSiteHost>
{
}
