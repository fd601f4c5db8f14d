using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using MessagePack;
using MessagePack.Resolvers;
using Norlerex.Pks.Services.Hardware.Sequences;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;

namespace Norlerex.Pks.Website.Tests;

/// <summary>
/// The website's pages through HTTP, as a browser uses them, against the running PKS WebApi.
/// </summary>
[Collection("PksWebsite")]
public sealed class WebsiteTests(PksWebsiteHost site)
{
    private async Task<HttpClient> AdminClient()
    {
        var client = site.NewClient();
        Assert.Equal(HttpStatusCode.Redirect, (await site.Login(client, "admin", site.AdminPassword)).StatusCode);
        return client;
    }

    [Fact]
    public async Task AdminLogsInAndSeesTheMenu_AndAWrongPasswordStaysOnTheLoginPage()
    {
        var client = site.NewClient();
        var refused = await site.Login(client, "admin", site.AdminPassword + "x");
        Assert.Equal(HttpStatusCode.OK, refused.StatusCode);
        Assert.Contains("/Account/Login/LoginUser", await refused.Content.ReadAsStringAsync());

        var login = await site.Login(client, "admin", site.AdminPassword);
        Assert.Equal("/Home/Home", login.Headers.Location!.OriginalString);
        var home = await client.GetStringAsync("/Home/Home");
        Assert.Contains("href=\"/Settings/GeneralTab\"", home);
        Assert.Contains("href=\"/Service/Manuals\"", home);
        var service = await client.GetStringAsync("/Service/Manuals");
        Assert.Contains("href=\"/Service/HardwareMonitor\"", service);
        Assert.DoesNotContain("href=\"/Service/Help\"", service);
    }

    [Fact]
    public async Task AnUpdateReportedAtAFailedLoginIsNotStored()
    {
        var client = site.NewClient();
        var update = JsonSerializer.Serialize(new { HasNewerVersion = true, NewestVersionNumber = "8.8.8", ChangeLogUrl = "http://127.0.0.1/changelog" });
        await client.PostAsync("/Account/Login/LoginUser", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["Name"] = "admin", ["Password"] = site.AdminPassword + "x", ["UpdateJson"] = update,
            ["__RequestVerificationToken"] = PksWebsiteHost.Token(await client.GetStringAsync("/Account/Login/"))
        }));
        Assert.DoesNotContain("8.8.8", await (await site.ApiClient.GetAsync("internal/keyvaluestorage/UpdateResult")).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task HomePageShowsTheDashboardOfTheDevice()
    {
        var home = await (await AdminClient()).GetStringAsync("/Home/Home");
        Assert.DoesNotContain("alert-danger", home);
        Assert.Contains("id=\"TotalAvailableExtensions\" name=\"TotalAvailableExtensions\" type=\"number\" value=\"1\"", home);
        Assert.Contains("<div class=\"display-field\">SystemInfo</div>\n<div class=\"display-label\">Value</div>\n<div class=\"display-field\">PKS</div>", home);
    }

    [Fact]
    public async Task FirstStartSavesItsSettingsUpToTheDateAndTime_WhichNeedsTheHardwareClock()
    {
        Assert.False(File.Exists("/dev/rtc1"), "a hardware clock here: the wizard would go on to write this machine's /etc/network/interfaces");
        var saved = await site.NewClient().PostAsJsonAsync("/InitialConfiguration/InitialConfiguration/Save", new
        {
            DeviceName = "PKS first start", SelectedLanguage = "en", Password = site.AdminPassword, ConfirmPassword = site.AdminPassword,
            OperatingMode = "SequenceController", Dns = "192.168.0.1", IpAddress = "192.168.0.10", Subnet = "255.255.255.0", Gateway = "192.168.0.1", DateTime = DateTime.Now
        });
        var answer = await saved.Content.ReadFromJsonAsync<JsonElement>();
        Assert.False(answer.GetProperty("success").GetBoolean());
        Assert.Contains("Could not detect Hardware clock", answer.GetProperty("result").GetString());
    }

    [Fact]
    public async Task APageWithoutLogin_RedirectsToTheLogin()
    {
        var response = await site.NewClient().GetAsync("/Settings/BarcodeOverview");
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.StartsWith("/Account/Login/?ReturnUrl=%2FSettings%2FBarcodeOverview", response.Headers.Location!.PathAndQuery);
    }

    [Fact]
    public async Task UserEditViewShowsTheUserFromTheApi()
    {
        var page = await (await AdminClient()).GetStringAsync("/Settings/UserAdministrationEdit?userId=admin");
        Assert.Contains("action=\"/Settings/UserAdministrationEdit/Edit\"", page);
        Assert.Contains("id=\"UserName\" name=\"UserName\" type=\"text\" value=\"admin\"", page);
        Assert.Contains("value=\"Expert\" type=\"radio\" id=\"Expert\"", page);
    }

    [Fact]
    public async Task BarcodeIsCreatedEditedAndDeletedThroughItsViews_AndDeletingNeedsTheDeleteWord()
    {
        var client = await AdminClient();
        var create = await client.GetStringAsync("/Settings/BarcodeCreateOrEdit/Create");
        Assert.Contains("var saveCurrentBarcode = \"/Settings/BarcodeCreateOrEdit/SaveBarcode\"", create);
        Assert.Contains("/scripts/1.0.0/Settings/Barcode/BarcodeCreateOrEdit/Scripts/Index.js", create);

        var description = "Part " + Guid.NewGuid().ToString("N")[..8];
        var saved = await client.PostAsJsonAsync("/Settings/BarcodeCreateOrEdit/SaveBarcode", new
        {
            BarcodeExample = "AB-1", Priority = 1, Description = description, ShouldUseSequenceId = await CreateSequence(),
            Recipes = new[] { new { CharacterPosition = 0, ShouldMatchCharacter = "A" } }
        });
        var answer = await saved.Content.ReadFromJsonAsync<JsonElement>();
        Assert.True(answer.GetProperty("Success").GetBoolean(), answer.ToString());
        var barcodeId = (await site.ApiClient.GetFromJsonAsync<JsonElement>("settings/barcode")).EnumerateArray()
            .Single(e => e.GetProperty("Description").GetString() == description).GetProperty("BarcodeId").GetInt32();

        var edit = await client.GetStringAsync($"/Settings/BarcodeCreateOrEdit/Edit?barcodeId={barcodeId}");
        Assert.Contains($"var barcodeId = JSON.parse(\"{barcodeId}\")", edit);

        var delete = await client.GetStringAsync($"/Settings/BarcodeDelete?barcodeId={barcodeId}");
        Assert.Contains("action=\"/Settings/BarcodeDelete/Delete\"", delete);
        Assert.Contains(description, delete);
        var wrongWord = await PostDelete(client, delete, barcodeId, "NO");
        Assert.Equal(HttpStatusCode.OK, wrongWord.StatusCode);
        Assert.Contains(description, (await site.ApiClient.GetStringAsync("settings/barcode")));

        var deleted = await PostDelete(client, delete, barcodeId, "DELETE");
        Assert.Equal("/Settings/BarcodeOverview", deleted.Headers.Location!.OriginalString);
        Assert.DoesNotContain(description, await site.ApiClient.GetStringAsync("settings/barcode"));
    }

    [Fact]
    public async Task BarcodeDeleteOfAnUnknownBarcode_GoesBackToTheOverview()
    {
        var response = await (await AdminClient()).GetAsync("/Settings/BarcodeDelete?barcodeId=987654");
        Assert.Equal("/Settings/BarcodeOverview", response.Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task AFailedSequenceCopyGoesBackToTheSequencesOverview_WhichListsTheSequencesToCopy()
    {
        var client = await AdminClient();
        var sequenceId = await CreateSequence();
        var failed = await client.GetAsync("/Sequences/CreateOrEdit/Copy?sequenceIdToCopy=987654");
        Assert.Equal("/Sequences/Overview", failed.Headers.Location!.OriginalString);

        var overview = await client.GetStringAsync("/Sequences/Overview");
        Assert.Contains($"href=\"/Sequences/CreateOrEdit/Copy?sequenceIdToCopy={sequenceId}\"", overview);
        Assert.Contains("href=\"/Sequences/Overview\"", overview);
    }

    [Fact]
    public async Task OperatorSeesSettingsReadOnly_AndIsRefusedPagesNotGrantedToOperators()
    {
        var client = site.NewClient();
        Assert.Equal(HttpStatusCode.Redirect, (await site.Login(client, site.OperatorName, site.AdminPassword)).StatusCode);

        var general = await client.GetStringAsync("/Settings/General");
        Assert.Contains("<fieldset disabled=\"disabled\">", general);
        Assert.DoesNotContain("<button type=\"submit\">", general);
        Assert.DoesNotContain("disabled=\"disabled\">", await (await AdminClient()).GetStringAsync("/Settings/General"));

        var create = await client.GetAsync("/Settings/UserAdministrationCreate");
        Assert.Equal(HttpStatusCode.Redirect, create.StatusCode);
        Assert.StartsWith("/Account/Login/", create.Headers.Location!.PathAndQuery);
    }

    [Fact]
    public async Task MqttAndWebhookSettingsAreSavedFromTheirPages()
    {
        var client = await AdminClient();
        var user = "mqtt" + Random.Shared.Next(10000, 99999);
        var mqtt = await client.PostAsync("/Settings/Mqtt/Edit", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["IsEnabled"] = "false", ["Username"] = user, ["Password"] = "pw", ["BrokerUrl"] = "127.0.0.1", ["BrokerPort"] = "1883",
            ["CockpitCustomerArea"] = "area", ["ConnectionErrorHandling"] = "Buffer", ["__RequestVerificationToken"] = PksWebsiteHost.Token(await client.GetStringAsync("/Settings/Mqtt"))
        }));
        Assert.Equal("", await mqtt.Content.ReadAsStringAsync());
        Assert.Equal(user, (await site.ApiClient.GetFromJsonAsync<JsonElement>("settings/industry40/mqtt")).GetProperty("Username").GetString());

        var page = await client.GetStringAsync("/Settings/Webhook");
        Assert.Contains("name=\"SelectedEventsDict[EndOfSequence]\"", page);
        var url = $"http://127.0.0.1:9/{user}";
        var webhook = await client.PostAsync("/Settings/Webhook/Edit", new FormUrlEncodedContent(new[]
        {
            KeyValuePair.Create("IsActive", "false"), KeyValuePair.Create("PayloadUrl", url),
            KeyValuePair.Create("SelectedEventsDict[EndOfSequence]", "true"), KeyValuePair.Create("SelectedEventsDict[EndOfSequence]", "false"),
            KeyValuePair.Create("SelectedEventsDict[All]", "false"), KeyValuePair.Create("__RequestVerificationToken", PksWebsiteHost.Token(page))
        }));
        Assert.Equal("", await webhook.Content.ReadAsStringAsync());
        var saved = await site.ApiClient.GetFromJsonAsync<JsonElement>("settings/industry40/webhook");
        Assert.Equal(url, saved.GetProperty("PayloadUrl").GetString());
        Assert.Equal("[\"EndOfSequence\"]", saved.GetProperty("SelectionOfEvents").GetRawText());
    }

    [Fact]
    public async Task StoreModuleDetailShowsTheModuleWithItsPage()
    {
        var detail = await (await AdminClient()).GetStringAsync("/NorlerexStore/SoftwareDetail?moduleId=barcode");
        Assert.DoesNotContain("alert-danger", detail);
        Assert.Contains("value=\"../../Settings/BarcodeOverview\"", detail);
    }

    private static Task<HttpResponseMessage> PostDelete(HttpClient client, string page, int barcodeId, string word) =>
        client.PostAsync("/Settings/BarcodeDelete/Delete", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["BarcodeId"] = barcodeId.ToString(), ["ConfirmDeleteAction"] = word, ["__RequestVerificationToken"] = PksWebsiteHost.Token(page)
        }));

    /// <summary>A sequence for the barcode to start, posted to the WebApi as MessagePack.</summary>
    private async Task<int> CreateSequence()
    {
        var sequence = new Sequence
        {
            ProductName = "Gear", SequenceNumber = Random.Shared.Next(1, 48), SequenceIsValidForOperationMode = OperatingMode.SequenceController,
            PositionMode = PositionMode.Exact, PartSensorUsage = PartSensorUsage.PartSensorNotAvailable, PartUnlockingBehaviour = new PartUnlockingBehaviour(),
            DefaultTemplate = new DefaultTemplates { InterpretXCoordinate = true, InterpretYCoordinate = true, InterpretZCoordinate = true, RetryOnNio = new RetryOnNio(), PositionTolerance = PositionTolerance.Standard },
            ProductImages = new List<string> { "iVBORw0KGgo=" },
            SequenceSteps = new List<ISequenceStep> { new SequenceFastenPosition { DisplayName = "Screw 1", ScrewdriverProgrammToUse = 1, WorldPosition = new WorldPosition { X = 900, Y = 900, Z = 900 }, ImagePosition = new ImagePosition() } },
        };
        var content = new ByteArrayContent(MessagePackSerializer.Serialize(sequence, ContractlessStandardResolver.Options));
        content.Headers.ContentType = new MediaTypeHeaderValue("application/x-msgpack");
        var created = await site.ApiClient.PostAsync("sequences", content);
        Assert.True(created.IsSuccessStatusCode, await created.Content.ReadAsStringAsync());
        return int.Parse(await created.Content.ReadAsStringAsync());
    }
}
