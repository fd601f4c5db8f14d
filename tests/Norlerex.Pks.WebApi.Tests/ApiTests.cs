using System.Net;
using System.Net.Http.Json;
using System.Net.Http.Headers;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using MessagePack;
using MessagePack.Resolvers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Pks.Services.Hardware.Internal.Diagnostic.Model;
using Norlerex.Pks.Services.Hardware.Sequences;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings.Model;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.DateTime.Api;
using Norlerex.Pks.WebApi.Infrastructure.Authentication.Handler;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState;
using Norlerex.Pks.WebApi.Process.Modes.AstModeNetwork;
using Norlerex.Pks.WebApi.Process.Modes.BarCode;
using Norlerex.Pks.WebApi.Process.Modes.PlcMode;

namespace Norlerex.Pks.WebApi.Tests;

/// <summary>
/// One test per job area of the API, through HTTP against the started host, then the rules they rest on.
/// </summary>
[Collection("PksWebApi")]
public sealed class ApiTests(PksWebApiHost api)
{
    private readonly HttpClient Client = api.Client;

    private async Task<JsonElement> GetJson(string path)
    {
        var response = await Client.GetAsync(path);
        Assert.True(response.StatusCode == HttpStatusCode.OK, $"{path}: {response.StatusCode} {await response.Content.ReadAsStringAsync()}");
        return await response.Content.ReadFromJsonAsync<JsonElement>();
    }

    [Fact]
    public async Task AdminLogsInWithThePasswordSetForIt_AndAWrongPasswordIsRefused()
    {
        var password = "pw" + Random.Shared.Next(10000, 99999);
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("settings/users/admin/changepassword", new { Keyphrase = password })).StatusCode);

        var login = await Client.PostAsJsonAsync("internal/userauthentification", new { UserName = "Admin", Password = password });
        Assert.Equal(HttpStatusCode.OK, login.StatusCode);
        Assert.Equal("Expert", (await login.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("UserGroup").GetString());

        var refused = await Client.PostAsJsonAsync("internal/userauthentification", new { UserName = "admin", Password = password + "x" });
        Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
    }

    [Fact]
    public async Task UserIsCreatedListedAndDeleted_AndADuplicateNameIsRefused()
    {
        var name = "u" + Guid.NewGuid().ToString("N")[..10];
        var created = await Client.PostAsJsonAsync("settings/users", new { UserName = name, UserGroup = "Operator", IsUserActive = true });
        Assert.Equal(HttpStatusCode.OK, created.StatusCode);
        var userId = (await created.Content.ReadAsStringAsync()).Trim('"');

        var duplicate = await Client.PostAsJsonAsync("settings/users", new { UserName = name.ToUpperInvariant(), UserGroup = "Operator" });
        Assert.Equal(HttpStatusCode.BadRequest, duplicate.StatusCode);

        Assert.Contains(name, (await GetJson("settings/users")).ToString());
        Assert.Equal(HttpStatusCode.OK, (await Client.DeleteAsync($"settings/users/{userId}")).StatusCode);
        Assert.DoesNotContain(name, (await GetJson("settings/users")).ToString());
        Assert.Contains(name, (await GetJson("audits/usersettings")).ToString());
    }

    /// <summary>Posts a sequence as the PKS website does: MessagePack.</summary>
    private Task<HttpResponseMessage> PostSequence(Sequence sequence)
    {
        var content = new ByteArrayContent(MessagePackSerializer.Serialize(sequence, ContractlessStandardResolver.Options));
        content.Headers.ContentType = new MediaTypeHeaderValue("application/x-msgpack");
        return Client.PostAsync("sequences", content);
    }

    private static Sequence NewSequence(string name, int number) => new()
    {
        ProductName = name,
        SequenceNumber = number,
        SequenceIsValidForOperationMode = OperatingMode.SequenceController,
        PositionMode = PositionMode.Exact,
        PartSensorUsage = PartSensorUsage.PartSensorNotAvailable,
        PartUnlockingBehaviour = new PartUnlockingBehaviour(),
        DefaultTemplate = new DefaultTemplates { InterpretXCoordinate = true, InterpretYCoordinate = true, InterpretZCoordinate = true, RetryOnNio = new RetryOnNio(), PositionTolerance = PositionTolerance.Standard },
        ProductImages = new List<string> { "iVBORw0KGgo=" },
        SequenceSteps = new List<ISequenceStep> { new SequenceFastenPosition { DisplayName = "Screw 1", ScrewdriverProgrammToUse = 1, WorldPosition = new WorldPosition { X = 900, Y = 900, Z = 900 }, ImagePosition = new ImagePosition() } },
    };

    private async Task<int> CreateSequence(string name)
    {
        var created = await PostSequence(NewSequence(name, Random.Shared.Next(1, 48)));
        Assert.True(created.StatusCode == HttpStatusCode.OK, await created.Content.ReadAsStringAsync());
        return int.Parse(await created.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SequenceIsCreatedReadCopiedAndDeleted_AndOneWithoutNameIsRefused()
    {
        var name = "Housing " + Guid.NewGuid().ToString("N")[..6];
        var id = await CreateSequence(name);
        var read = await GetJson($"sequences/{id}");
        Assert.Equal("Screw 1", read.GetProperty("SequenceSteps")[0].GetProperty("DisplayName").GetString());
        Assert.Equal(HttpStatusCode.OK, (await Client.GetAsync($"sequences/GetImage/{id}/0")).StatusCode);

        var copy = await Client.PostAsync($"sequences/copy/{id}", null);
        var copyId = int.Parse(await copy.Content.ReadAsStringAsync());
        Assert.NotEqual(id, copyId);
        Assert.Equal(2, (await GetJson("sequences")).EnumerateArray().Count(s => s.GetProperty("SequenceIdentifier").GetInt32() is var x && (x == id || x == copyId)));

        Assert.Equal(HttpStatusCode.OK, (await Client.DeleteAsync($"sequences/{copyId}")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await Client.DeleteAsync($"sequences/{copyId}")).StatusCode);
        Assert.Contains(name, (await GetJson("audits/sequences")).ToString());

        var invalid = await PostSequence(NewSequence("", 5));
        Assert.Equal(HttpStatusCode.BadRequest, invalid.StatusCode);
        Assert.Contains("Errors", await invalid.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task ASequenceWithoutNumberIsEditedInPlaceAndDeleted()
    {
        var sequence = NewSequence("Frame " + Guid.NewGuid().ToString("N")[..6], 0);
        sequence.SequenceNumber = null;
        var created = await PostSequence(sequence);
        Assert.True(created.StatusCode == HttpStatusCode.OK, await created.Content.ReadAsStringAsync());
        var id = int.Parse(await created.Content.ReadAsStringAsync());

        sequence.SequenceIdentifier = id;
        sequence.ProductName += " edited";
        var edited = await PostSequence(sequence);
        Assert.True(edited.StatusCode == HttpStatusCode.OK, await edited.Content.ReadAsStringAsync());
        Assert.Equal(id, int.Parse(await edited.Content.ReadAsStringAsync()));
        Assert.Single((await GetJson("sequences")).EnumerateArray(), s => s.GetProperty("ProductName").GetString()!.StartsWith(sequence.ProductName[..12]));

        var deleted = await Client.DeleteAsync($"sequences/{id}");
        Assert.True(deleted.StatusCode == HttpStatusCode.OK, await deleted.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task AStepSetToOverwriteTheTemplateWithoutOneIsRefused()
    {
        var sequence = NewSequence("Plate " + Guid.NewGuid().ToString("N")[..6], 0);
        sequence.SequenceNumber = null;
        sequence.SequenceSteps[0].ShouldOverWriteDefaultTemplate = true;
        var refused = await PostSequence(sequence);
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.Contains("Errors", await refused.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task GeneralSettingsAreSavedAndAudited_AndAnUnsupportedLanguageIsRefused()
    {
        var name = "PKS " + Random.Shared.Next(1000, 9999);
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("settings/general", new { DeviceName = name, SystemLanguage = "en" })).StatusCode);
        Assert.Equal(name, (await GetJson("settings/general")).GetProperty("DeviceName").GetString());
        Assert.Contains(name, (await GetJson("audits/generalsettings")).ToString());

        var unsupported = await Client.PostAsJsonAsync("settings/general", new { DeviceName = name, SystemLanguage = "xx" });
        Assert.Equal(HttpStatusCode.BadRequest, unsupported.StatusCode);
        Assert.Contains("The language is not supported", await unsupported.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task NetworkSettingsWithAMalformedAddressAreRefused()
    {
        var refused = await Client.PostAsJsonAsync("settings/network", new { IpAddress = "192.168.1.x", Subnet = "255.255.255.0", Gateway = "192.168.1.1", Dns = "192.168.1.1" });
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.Contains("Errors", await refused.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SavedSequenceSettingsRestartTheProcessInTheirOperatingMode_AndAMissingSequenceIsRefused()
    {
        var process = api.Host.Services.GetRequiredService<ProcessModel>();
        var id = await CreateSequence("Cover " + Guid.NewGuid().ToString("N")[..6]);

        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("settings/sequences", new { ActiveSequenceIdentifier = id, OperatingMode = "SequenceController" })).StatusCode);
        Assert.Equal(id, process.Sequence.SequenceIdentifier);
        Assert.Equal(typeof(PositionDetectionAst), process.CurrentState);
        Assert.Equal(HttpStatusCode.Forbidden, (await Client.DeleteAsync($"sequences/{id}")).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("settings/sequences", new { ActiveSequenceIdentifier = id, OperatingMode = "ExternalController" })).StatusCode);
        Assert.Equal(typeof(WaitForProgramSelection), process.CurrentState);
        Assert.Equal("ExternalController", (await GetJson("settings/sequences")).GetProperty("OperatingMode").GetString());

        var missing = await Client.PostAsJsonAsync("settings/sequences", new { ActiveSequenceIdentifier = 999999, OperatingMode = "SequenceController" });
        Assert.Equal(HttpStatusCode.BadRequest, missing.StatusCode);
        Assert.Contains("The sequence does not exist", await missing.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task LiveProcessSocketReportsTheState_AndAScanWithoutBarcodeLicenceLeavesTheProcessWaiting()
    {
        var process = api.Host.Services.GetRequiredService<ProcessModel>();
        var id = await CreateSequence("Lid " + Guid.NewGuid().ToString("N")[..6]);
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("settings/sequences", new { ActiveSequenceIdentifier = id, OperatingMode = "SequenceController", IsBarCodeScannerActive = true })).StatusCode);
        Assert.Equal(typeof(ScanBarCode), process.CurrentState);

        using var socket = new ClientWebSocket();
        await socket.ConnectAsync(new Uri($"ws://127.0.0.1:{Client.BaseAddress!.Port}/api/v1.0/"), CancellationToken.None);
        var buffer = new byte[8192];
        var received = await socket.ReceiveAsync(buffer, CancellationToken.None);
        Assert.Contains("No licence for the barcode scanner", Encoding.UTF8.GetString(buffer, 0, received.Count));

        await socket.SendAsync(Encoding.UTF8.GetBytes("/commands/BarcodeIsScanned/ABC123"), WebSocketMessageType.Text, true, CancellationToken.None);
        await Task.Delay(500);
        Assert.Equal(typeof(ScanBarCode), process.CurrentState);
        Assert.True(string.IsNullOrEmpty(process.BarcodeOfPart));
    }

    [Fact]
    public async Task AStateThatCannotBeEnteredIsReportedAsSystemMessage()
    {
        var process = api.Host.Services.GetRequiredService<ProcessModel>();
        await process.Stop();
        await process.HandleEvent(new ChangeProcessState(typeof(EnterState)));
        process.CurrentState = null;
        Assert.Contains("ProcessModel.HandleEvent", (await GetJson("systemoverview/systemmessages")).ToString());
    }

    [Fact]
    public async Task BarcodeEntryIsSavedWithItsRecipeListedAndDeleted()
    {
        var id = await CreateSequence("Base " + Guid.NewGuid().ToString("N")[..6]);
        var saved = await Client.PostAsJsonAsync("settings/barcode", new { BarcodeExample = "AB-1", Priority = 1, Description = "Base part", ShouldUseSequenceId = id, Recipes = new[] { new { CharacterPosition = 0, ShouldMatchCharacter = "A" } } });
        Assert.True(saved.StatusCode == HttpStatusCode.OK, await saved.Content.ReadAsStringAsync());
        var entry = (await GetJson("settings/barcode")).EnumerateArray().Single(e => e.GetProperty("Description").GetString() == "Base part");
        var barcodeId = entry.GetProperty("BarcodeId").GetInt32();
        Assert.Equal("A", (await GetJson($"settings/barcode/{barcodeId}")).GetProperty("Recipes")[0].GetProperty("ShouldMatchCharacter").GetString());

        Assert.Equal(HttpStatusCode.OK, (await Client.DeleteAsync($"settings/barcode/{barcodeId}")).StatusCode);
        Assert.DoesNotContain("Base part", (await GetJson("settings/barcode")).ToString());
    }

    [Fact]
    public async Task ModulesStartDeactivatedAndAnActivationRequestKeyIsComposed()
    {
        var modules = await GetJson("internal/activatablemodules");
        Assert.Equal(5, modules.GetArrayLength());
        Assert.All(modules.EnumerateArray(), m => Assert.Equal("Deactivated", m.GetProperty("State").GetString()));

        var request = await GetJson("internal/activation/industry40");
        Assert.StartsWith("Request_", request.GetProperty("RequestKey").GetProperty("FileName").GetString());
        Assert.False(string.IsNullOrEmpty(request.GetProperty("RequestKey").GetProperty("FileContent").GetString()));
        Assert.Equal(HttpStatusCode.NotFound, (await Client.GetAsync("internal/activation/nosuchmodule")).StatusCode);
    }

    [Fact]
    public async Task ARemoteCallWithoutTheIndustry40ModuleIsRefused()
    {
        using var scope = api.Host.Services.CreateScope();
        var context = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
        context.Connection.RemoteIpAddress = IPAddress.Parse("192.168.1.20");
        context.Request.Path = "/api/v1.0/settings/general";
        context.Request.Headers.Authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("admin:secret"));

        var handler = scope.ServiceProvider.GetRequiredService<AuthenticationHandlerDetermination>().FindAuthenticationHandlerForRequest(context.Request);
        Assert.IsType<BasicAuthenticationHandler>(handler);
        var refused = await Assert.ThrowsAsync<Exception>(() => handler.GetUserFromHandlerOrNull(context.Request));
        Assert.Contains("No licence found", refused.Message);
    }

    [Theory]
    [InlineData("192.168.1.20")]
    [InlineData("2001:db8::7f00:1")]
    public void ARemoteCallToAnInternalPathIsNotTakenForALocalOne(string remoteAddress)
    {
        using var scope = api.Host.Services.CreateScope();
        var context = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
        context.Connection.RemoteIpAddress = IPAddress.Parse(remoteAddress);
        context.Request.Path = "/api/v1.0/internal/softwareupdate";

        var handler = scope.ServiceProvider.GetRequiredService<AuthenticationHandlerDetermination>().FindAuthenticationHandlerForRequest(context.Request);
        Assert.IsType<BasicAuthenticationHandler>(handler);
    }

    [Theory]
    [InlineData("/api/v1.0/service/backup/filedownload/backup.zip", typeof(AnonymousHandler))]
    [InlineData("/api/v1.0/sequences/GetImage/1/0", typeof(AnonymousHandler))]
    [InlineData("/api/v1.0/sequences/GetImageForDisplayText/1/0", typeof(AnonymousHandler))]
    [InlineData("/api/v1.0/settings/users/backup/filedownload", typeof(BasicAuthenticationHandler))]
    [InlineData("/api/v1.0/settings/users/GetImage", typeof(BasicAuthenticationHandler))]
    public void ARemoteCallWithoutCredentialsIsLetInOnlyToTheSequenceImagesAndTheBackupFileDownload(string path, Type handlerType)
    {
        using var scope = api.Host.Services.CreateScope();
        var context = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
        context.Connection.RemoteIpAddress = IPAddress.Parse("192.168.1.20");
        context.Request.Path = path;

        var handler = scope.ServiceProvider.GetRequiredService<AuthenticationHandlerDetermination>().FindAuthenticationHandlerForRequest(context.Request);
        Assert.IsType(handlerType, handler);
    }

    [Fact]
    public void DateAndTimeAreSetOnTheSystemAndTheHardwareClock_WhereTheDeviceHasOne()
    {
        var root = Directory.CreateTempSubdirectory("pks-rtc-").FullName;
        Directory.CreateDirectory(root + "/dev");
        File.WriteAllText(root + "/dev/rtc1", "");
        var log = Path.Combine(root, "device-os.log");
        Environment.SetEnvironmentVariable("DEVICE_OS_LOG", log);
        try
        {
            using var scope = api.Host.Services.CreateScope();
            var user = new System.Security.Claims.ClaimsIdentity(new[] { new System.Security.Claims.Claim(System.Security.Claims.ClaimTypes.Name, "admin") });
            scope.ServiceProvider.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext { User = new(user) };
            var controller = ActivatorUtilities.CreateInstance<DateTimeController>(scope.ServiceProvider, new RootedFileSystem(root));
            Assert.IsType<OkResult>(controller.Post(new DateTimeSetting { CurrentDateTime = new DateTime(2031, 5, 6, 7, 8, 9) }));
            Assert.Equal("timedatectl set-time 2031-05-06 07:08:09\nhwclock -w -f /dev/rtc1\nhwclock -w\n", File.ReadAllText(log));
        }
        finally
        {
            Environment.SetEnvironmentVariable("DEVICE_OS_LOG", null);
        }
    }

    [Fact]
    public async Task KeyValuesAreStoredAndReadByKey()
    {
        var key = "k" + Guid.NewGuid().ToString("N")[..8];
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("internal/keyvaluestorage", new { Key = key, Value = "one" })).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("internal/keyvaluestorage", new { Key = key, Value = "two" })).StatusCode);
        Assert.Equal("two", await Client.GetStringAsync($"internal/keyvaluestorage/{key}"));
    }

    [Fact]
    public async Task EveryPostedDiagnosticSettingIsStoredInTheDatabase()
    {
        var setting = await Client.GetFromJsonAsync<DiagnosticSetting>("internal/diagnostic");
        setting!.LockToolAfterPartSensor = !setting.LockToolAfterPartSensor;
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("internal/diagnostic", setting)).StatusCode);
        var stored = api.Host.Services.GetRequiredService<IDataAccess>().FirstOrDefault<DiagnosticSettingDb>("Select * from DiagnosticSettings Limit 1");
        Assert.Equal(setting.LockToolAfterPartSensor, stored.LockToolAfterPartSensor);
    }

    [Fact]
    public async Task SystemOverviewAndServicePagesAnswer()
    {
        foreach (var page in new[] { "systemoverview/systemdata", "systemoverview/systemmessages", "processdata/finalvalues", "internal/typeplate", "settings/astlink", "settings/industry40/mqtt", "settings/industry40/webhook", "settings/security", "settings/datetime", "settings/network" })
            await GetJson(page);
        Assert.Contains("Readme.txt", (await GetJson("service/manuals")).ToString());
        Assert.Equal(JsonValueKind.Array, (await GetJson("service/hardwaremonitor")).ValueKind);
        Assert.Contains("\"de\"", (await GetJson("internal/availablelanguages")).ToString());
    }

    [Fact]
    public async Task BackupIsCreatedDownloadedAndRestored_AndSettingsAreSavedAfterTheRestore()
    {
        var deviceName = (await GetJson("settings/general")).GetProperty("DeviceName").GetString();
        var created = await Client.PostAsync("service/backup/download", null);
        Assert.True(created.StatusCode == HttpStatusCode.OK, await created.Content.ReadAsStringAsync());
        var backups = await GetJson("service/backup");
        var file = backups.EnumerateArray().Last().GetProperty("Name").GetString();
        var download = await Client.GetAsync($"service/backup/filedownload/{file}");
        Assert.Equal(HttpStatusCode.OK, download.StatusCode);
        var backup = await download.Content.ReadAsByteArrayAsync();

        var name = "u" + Guid.NewGuid().ToString("N")[..10];
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("settings/users", new { UserName = name, UserGroup = "Operator", IsUserActive = true })).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("settings/general", new { DeviceName = name, SystemLanguage = "en" })).StatusCode);
        var restored = await Client.PostAsJsonAsync("service/backup/upload", new { BackupFileName = file, BackupFileBytesString = Convert.ToBase64String(backup) });
        Assert.True(restored.StatusCode == HttpStatusCode.OK, await restored.Content.ReadAsStringAsync());
        Assert.DoesNotContain(name, (await GetJson("settings/users")).ToString());
        Assert.Equal(deviceName, (await GetJson("settings/general")).GetProperty("DeviceName").GetString());
        Assert.Equal(HttpStatusCode.OK, (await Client.PostAsJsonAsync("settings/users", new { UserName = name, UserGroup = "Operator", IsUserActive = true })).StatusCode);
    }
}
