using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Domain.OpcUa.Server;
using Norlerex.Smart.WebApi.Domain.Internal.Demo.Storage;
using Norlerex.Smart.WebApi.Infrastructure.Authentication.Handler;
using Norlerex.Smart.WebApi.Infrastructure.Cronologic.Cronjobs;
using Norlerex.Smart.WebApi.Infrastructure.Extensions;

namespace Norlerex.Smart.WebApi.Tests;

/// <summary>
/// One test per job area of the API, through HTTP against the started host, then the rules they rest on.
/// </summary>
[Collection("WebApi")]
public sealed class ApiTests(SmartWebApiHost api)
{
    private readonly HttpClient Client = api.Client;

    private async Task<JsonElement> GetJson(string path)
    {
        var response = await Client.GetAsync(path);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadFromJsonAsync<JsonElement>();
    }

    [Fact]
    public async Task AnApiRequestOverHttpsAnswersWithTheBundledCertificateFor127001()
    {
        using var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, _, _, errors) => errors == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors };
        using var https = new HttpClient(handler);
        var response = await https.GetAsync($"https://127.0.0.1:{api.HttpsPort}/api/v1.0/internal/availablelanguages");
        Assert.Contains("Deutsch", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task FirstUserLogsInWithThePasswordSetForIt_AndAWrongPasswordIsRefused()
    {
        var password = "pw" + Random.Shared.Next(10000, 99999);
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("settings/users/admin/changepassword", new { Keyphrase = password })).StatusCode);

        var login = await Client.PostAsJsonAsync("internal/userauthentification", new { UserName = "Admin", Password = password });
        Assert.Equal(HttpStatusCode.OK, login.StatusCode);
        var user = await login.Content.ReadFromJsonAsync<JsonElement>();
        Assert.Equal("admin", user.GetProperty("UserId").GetString());
        Assert.Equal("Expert", user.GetProperty("UserGroup").GetString());

        var refused = await Client.PostAsJsonAsync("internal/userauthentification", new { UserName = "admin", Password = password + "x" });
        Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
    }

    [Fact]
    public async Task UserIsCreatedListedGivenANewApiTokenAndDeleted_AndADuplicateNameIsRefused()
    {
        var name = "u" + Guid.NewGuid().ToString("N")[..10];
        var created = await Client.PostAsJsonAsync("settings/users", new { UserName = name, UserGroup = "Operator", IsUserActive = true });
        Assert.Equal(HttpStatusCode.OK, created.StatusCode);
        var userId = await created.Content.ReadAsStringAsync();

        var duplicate = await Client.PostAsJsonAsync("settings/users", new { UserName = name.ToUpperInvariant(), UserGroup = "Operator" });
        Assert.Equal(HttpStatusCode.BadRequest, duplicate.StatusCode);

        var users = await GetJson("settings/users");
        var token = users.EnumerateArray().Single(u => u.GetProperty("UserId").GetString() == userId).GetProperty("ApiToken").GetString();
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsync($"settings/users/{userId}/createapitoken", null)).StatusCode);
        var changed = (await GetJson($"settings/users/{userId}")).ToString();
        Assert.DoesNotContain(token, changed);

        Assert.Equal(HttpStatusCode.OK, (await Client.DeleteAsync($"settings/users/{userId}")).StatusCode);
        Assert.DoesNotContain(userId, (await GetJson("settings/users")).ToString());
    }

    [Fact]
    public async Task GeneralSettingsAreSavedAndAudited_AndAnEmptyDeviceNameIsRefused()
    {
        var name = "Device " + Random.Shared.Next(1000, 9999);
        var saved = await Client.PostAsJsonAsync("settings/general", new { DeviceName = name, SystemLanguage = "en", LoggingSetting = "Always" });
        Assert.Equal(HttpStatusCode.OK, saved.StatusCode);
        Assert.Equal(name, (await GetJson("settings/general")).GetProperty("DeviceName").GetString());
        Assert.Contains(name, (await GetJson("audits/generalsettings")).ToString());

        var invalid = await Client.PostAsJsonAsync("settings/general", new { DeviceName = "", SystemLanguage = "en", LoggingSetting = "Always" });
        Assert.Equal(HttpStatusCode.BadRequest, invalid.StatusCode);
        var unsupported = await Client.PostAsJsonAsync("settings/general", new { DeviceName = name, SystemLanguage = "xx", LoggingSetting = "Always" });
        Assert.Equal(HttpStatusCode.BadRequest, unsupported.StatusCode);
    }

    [Fact]
    public async Task SecuritySettingsAreSavedAndReadBack()
    {
        var saved = await Client.PostAsJsonAsync("settings/security", new { AllowHttpRequests = true, AllowNetworkRequestsFromWan = false });
        Assert.Equal(HttpStatusCode.OK, saved.StatusCode);
        var settings = await GetJson("settings/security");
        Assert.True(settings.GetProperty("AllowHttpRequests").GetBoolean());
        Assert.False(settings.GetProperty("AllowNetworkRequestsFromWan").GetBoolean());
    }

    [Fact]
    public async Task ProcedureSettingsAreSaved_AndAWellKnownPortIsRefused()
    {
        var settings = await GetJson("procedure/settings");
        var port = settings.GetProperty("ServerPort").GetInt32();
        var saved = await Client.PostAsJsonAsync("procedure/settings", new { AutoStartServer = true, ServerPort = port, IpAddressOrHostname = "127.0.0.1" });
        Assert.Equal(HttpStatusCode.OK, saved.StatusCode);

        var refused = await Client.PostAsJsonAsync("procedure/settings", new { AutoStartServer = true, ServerPort = 80, IpAddressOrHostname = "127.0.0.1" });
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.Contains("Server Port", await refused.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task ProcedureSecurityIsSaved_AndCertificateAuthenticationWithoutCertificateIsRefused()
    {
        Assert.Equal("Anonymous", (await GetJson("procedure/security")).GetProperty("Authentication").GetProperty("AuthenticationMode").GetString());
        var byCredentials = new { General = new { SecurityMode = "None", SecurityAlgorithm = "Auto" }, Authentication = new { AuthenticationMode = "ByCredentials", ProcedureUserCredential = new { Username = "plc", Password = "secret" } } };
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("procedure/security", byCredentials)).StatusCode);
        try
        {
            var saved = (await GetJson("procedure/security")).GetProperty("Authentication");
            Assert.Equal("ByCredentials", saved.GetProperty("AuthenticationMode").GetString());
            Assert.Equal("plc", saved.GetProperty("ProcedureUserCredential").GetProperty("Username").GetString());

            var byCertificate = new { General = new { SecurityMode = "None", SecurityAlgorithm = "Auto" }, Authentication = new { AuthenticationMode = "ByCertificate" } };
            var refused = await Client.PostAsJsonAsync("procedure/security", byCertificate);
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
            Assert.Contains("user certificate is required", await refused.Content.ReadAsStringAsync());
        }
        finally
        {
            await Client.PostAsJsonAsync("procedure/security", new { General = new { SecurityMode = "None", SecurityAlgorithm = "Auto" }, Authentication = new { AuthenticationMode = "Anonymous" } });
        }
    }

    [Fact]
    public async Task OpcUaServerIsStoppedAndStartedAgain()
    {
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsync("procedure/opcuaserver/stop", null)).StatusCode);
        Assert.False((await GetJson("procedure/opcuaserver/stateinfo")).GetProperty("IsStarted").GetBoolean());
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsync("procedure/opcuaserver/start", null)).StatusCode);
        Assert.True((await GetJson("procedure/opcuaserver/stateinfo")).GetProperty("IsStarted").GetBoolean());
    }

    private static async Task<string> ReceiveUntil(System.Net.WebSockets.ClientWebSocket socket, string messageType)
    {
        var buffer = new byte[16384];
        var timeout = new CancellationTokenSource(5000).Token;
        while (true)
        {
            var received = await socket.ReceiveAsync(buffer, timeout);
            var text = System.Text.Encoding.UTF8.GetString(buffer, 0, received.Count);
            if (text.Contains(messageType)) return text;
        }
    }

    [Fact]
    public async Task EventHubWebSocketReceivesSettingChangesAndClientEvents_AndStopsTheOpcUaServer()
    {
        using var socket = new System.Net.WebSockets.ClientWebSocket();
        await socket.ConnectAsync(new Uri($"ws://127.0.0.1:{Client.BaseAddress!.Port}/api/v1.0/"), CancellationToken.None);
        await Client.PostAsJsonAsync("settings/general", new { DeviceName = "Hub test", SystemLanguage = "de", LoggingSetting = "Never" });
        await ReceiveUntil(socket, "/settings/general");

        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("procedure/opcuaclient/opcuaeventpublishing", new { Content = "{\"Value\":42}" })).StatusCode);
        Assert.Contains("\"Value\":42", await ReceiveUntil(socket, "/events/OpcUaClientEventPublished"));
        Assert.Equal(HttpStatusCode.BadRequest, (await Client.PostAsJsonAsync("procedure/opcuaclient/opcuaeventpublishing", new { Content = "{no json" })).StatusCode);

        await socket.SendAsync(System.Text.Encoding.UTF8.GetBytes("/commands/OpcUaServer/Stop"), System.Net.WebSockets.WebSocketMessageType.Text, true, CancellationToken.None);
        var stopped = false;
        for (var i = 0; i < 50 && !stopped; i++, await Task.Delay(100))
            stopped = !(await GetJson("procedure/opcuaserver/stateinfo")).GetProperty("IsStarted").GetBoolean();
        Assert.True(stopped);
        await Client.PostAsync("procedure/opcuaserver/start", null);
        await Client.PostAsJsonAsync("settings/general", new { DeviceName = "NORLEREX Smart", SystemLanguage = "en", LoggingSetting = "OnlyAtError" });
    }

    [Fact]
    public async Task SystemOverviewShowsSystemDataAndMessages()
    {
        Assert.Contains("NORLEREX Smart", (await GetJson("systemoverview/systemdata")).ToString());
        Assert.Equal(JsonValueKind.Array, (await GetJson("systemoverview/systemmessages")).ValueKind);
        Assert.Equal(HttpStatusCode.OK, (await Client.GetAsync($"systemoverview/systemstatus/{DateTime.Today:yyyy-MM-dd}")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Client.DeleteAsync("systemoverview/systemmessages")).StatusCode);
        Assert.Equal(0, (await GetJson("systemoverview/systemmessages")).GetArrayLength());
    }

    [Fact]
    public async Task BackupsAreListed()
    {
        Assert.Equal(JsonValueKind.Array, (await GetJson("service/backup")).ValueKind);
    }

    [Fact]
    public async Task FactoryResetDeletesTheDatabaseAndRebootsThroughTheDeviceOsStandIn()
    {
        var log = Path.Combine(Path.GetTempPath(), "device-os-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("DEVICE_OS_LOG", log);
        try
        {
            Assert.Equal(HttpStatusCode.OK, (await Client.PostAsync("service/defaultsettings", null)).StatusCode);
            Assert.False(File.Exists(Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper.FileAccessWrapper.GetDatabasePath()));
            for (var i = 0; i < 50 && !File.Exists(log); i++) await Task.Delay(100);
            Assert.Equal("reboot", File.ReadAllText(log).Trim());
        }
        finally
        {
            Environment.SetEnvironmentVariable("DEVICE_OS_LOG", null);
            // What the reboot would do: drop the connections to the deleted file, migrate a new one.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            await api.Host.Services.GetRequiredService<Norlerex.Smart.WebApi.Infrastructure.Startup.Steps.Migration>().Execute();
        }
    }

    [Fact]
    public async Task KeyValueIsStoredAndAnUnknownKeyIsNotFound()
    {
        var key = "k" + Guid.NewGuid().ToString("N");
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("internal/keyvaluestorage", new { Key = key, Value = "v1" })).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("internal/keyvaluestorage", new { Key = key, Value = "v2" })).StatusCode);
        Assert.Equal("v2", await Client.GetStringAsync($"internal/keyvaluestorage/{key}"));
        Assert.Equal(HttpStatusCode.NotFound, (await Client.GetAsync("internal/keyvaluestorage/" + key + "x")).StatusCode);
    }

    [Fact]
    public async Task InternalInformationForTheWebsiteIsServed()
    {
        var demo = await GetJson("internal/demo");
        Assert.True(demo.GetProperty("IsValid").GetBoolean());
        var languages = (await GetJson("internal/availablelanguages")).ToString();
        Assert.Contains("\"de\"", languages);
        Assert.Contains("industry40", (await GetJson("internal/activatablemodules")).ToString());
        Assert.False(string.IsNullOrEmpty(await Client.GetStringAsync("internal/websocketauth/generate")));
        Assert.Equal(3, (await GetJson("dashboard")).GetProperty("TotalAvailableExtensions").GetInt32());
    }

    [Fact]
    public async Task ModuleActivationHandsOutARequestKey_AndRefusesAWrongUnlockFile()
    {
        var request = await GetJson("internal/activation/industry40");
        Assert.StartsWith("Request_", request.GetProperty("RequestKey").GetProperty("FileName").GetString());
        Assert.Equal(HttpStatusCode.NotFound, (await Client.GetAsync("internal/activation/nosuchmodule")).StatusCode);

        var wrongKey = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(new string('1', 32)));
        var refused = await Client.PostAsJsonAsync("internal/activation/industry40", new { FileName = "Release.key", FileContent = wrongKey });
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.Contains("unlock file is invalid", await refused.Content.ReadAsStringAsync());
        Assert.Equal("Deactivated", (await GetJson("internal/activatablemodules/industry40")).GetProperty("State").GetString());
    }

    [Fact]
    public async Task ExpiredDemoLicenceMakesTheCronJobStopTheOpcUaServer()
    {
        var services = api.Host.Services;
        var server = services.GetRequiredService<IOpcServer>();
        await Client.PostAsync("procedure/opcuaserver/start", null);
        Assert.True(server.IsStarted);

        var storage = services.GetRequiredService<IDemoLicenceStorage>();
        var licence = await storage.Get();
        var validTill = licence.DemoLicenceValidTill;
        licence.DemoLicenceValidTill = DateTime.Now.AddDays(-1);
        storage.SaveNewLicence(licence);
        try
        {
            await services.GetRequiredService<VerifyLicenceAndStopServerIfNecessary>().Execute();
            Assert.False(server.IsStarted);
        }
        finally
        {
            licence.DemoLicenceValidTill = validTill;
            storage.SaveNewLicence(licence);
            await Client.PostAsync("procedure/opcuaserver/start", null);
        }
    }

    [Fact]
    public void AnInternalRequestFromAnotherHostWithoutCredentialsGoesToBasicAuthentication()
    {
        using var scope = api.Host.Services.CreateScope();
        var determination = scope.ServiceProvider.GetRequiredService<AuthenticationHandlerDetermination>();
        var context = new DefaultHttpContext();
        context.Connection.RemoteIpAddress = IPAddress.Parse("192.168.1.20");
        context.Request.Path = "/api/v1.0/internal/keyvaluestorage";

        Assert.IsType<BasicAuthenticationHandler>(determination.FindAuthenticationHandlerForRequest(context.Request));
    }

    [Theory]
    [InlineData("/api/v1.0/service/backup/filedownload/backup.zip", typeof(AnonymousHandler))]
    [InlineData("/api/v1.0/settings/users/backup/filedownload", typeof(BasicAuthenticationHandler))]
    public void ARequestFromAnotherHostWithoutCredentialsIsLetInOnlyToTheBackupFileDownload(string path, Type handlerType)
    {
        using var scope = api.Host.Services.CreateScope();
        var determination = scope.ServiceProvider.GetRequiredService<AuthenticationHandlerDetermination>();
        var context = new DefaultHttpContext();
        context.Connection.RemoteIpAddress = IPAddress.Parse("192.168.1.20");
        context.Request.Path = path;

        Assert.IsType(handlerType, determination.FindAuthenticationHandlerForRequest(context.Request));
    }

    [Fact]
    public void APublicIpv6AddressEndingIn127001IsNotLocal()
    {
        var context = new DefaultHttpContext();
        context.Connection.RemoteIpAddress = IPAddress.Parse("2001:db8::7f00:1");

        Assert.False(api.Host.Services.GetRequiredService<HttpRequestFunctions>().IsLocal(context.Request));
    }
}
