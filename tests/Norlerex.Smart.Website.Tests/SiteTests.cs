using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage;

namespace Norlerex.Smart.Website.Tests;

/// <summary>
/// One test per job of the website, through HTTP against the site started with the WebApi, then
/// the rules they rest on.
/// </summary>
[Collection("Site")]
public sealed partial class SiteTests(SmartSiteHost host)
{
    private const string AdminPassword = "secret1";
    private static Task Configured;

    /// <summary>The initial configuration through the wizard, once: it sets the admin password.</summary>
    private Task Configure() => Configured ??= SaveWizard(host.NewBrowser(), AdminPassword);

    private static async Task<JsonElement> SaveWizard(Browser browser, string password)
    {
        var answer = await browser.Client.PostAsJsonAsync("/InitialConfiguration/InitialConfiguration/Save",
            new { RedirectUrl = "/Home/Home", SelectedLanguage = "en", DeviceName = "Test device", Password = password, ConfirmPassword = password });
        return await answer.Content.ReadFromJsonAsync<JsonElement>();
    }

    private async Task<Browser> LoggedIn(string user = "admin", string password = AdminPassword)
    {
        await Configure();
        var browser = host.NewBrowser();
        var login = await browser.Post("/Account/Login/", "/Account/Login/LoginUser", ("Name", user), ("Password", password));
        Assert.Equal("/Home/Home", login.Headers.Location?.OriginalString);
        return browser;
    }

    [Fact]
    public async Task TheWizardRefusesAShortPassword_AndAfterItTheStartLeadsHome()
    {
        var refused = await SaveWizard(host.NewBrowser(), "ab");
        Assert.False(refused.GetProperty("success").GetBoolean());
        Assert.Equal(3, refused.GetProperty("pageIndex").GetInt32());

        await Configure();
        var start = await host.NewBrowser().Client.GetAsync("/");
        Assert.Equal("/Home/Home", start.Headers.Location?.OriginalString);
    }

    [Fact]
    public async Task TheWizardChangesNoPasswordOnceTheInitialConfigurationIsDone()
    {
        await Configure();
        await host.NewBrowser().Client.PostAsJsonAsync("/InitialConfiguration/InitialConfiguration/Save",
            new { RedirectUrl = "/Home/Home", SelectedLanguage = "en", DeviceName = "Test device", Password = "other12", ConfirmPassword = "other12" });

        await LoggedIn();
    }

    [Fact]
    public void AnIpv6ClientCountsAsLocalOnlyOnTheLoopback()
    {
        static bool Local(string address) => Infrastructure.Middleware.WideAreaNetworkAccessMiddleware.IsLocalNetwork(
            new Microsoft.AspNetCore.Http.DefaultHttpContext { Connection = { RemoteIpAddress = IPAddress.Parse(address) } });

        Assert.True(Local("::1"));
        Assert.False(Local("2001:db8::c0a8:101"));
    }

    [Fact]
    public async Task LoginRefusesAWrongPassword_AcceptsTheRightOne_AndLogoutEndsTheSession()
    {
        await Configure();
        var browser = host.NewBrowser();
        var refused = await browser.Post("/Account/Login/", "/Account/Login/LoginUser", ("Name", "admin"), ("Password", "wrong1"));
        Assert.Equal(HttpStatusCode.OK, refused.StatusCode);
        Assert.Contains("Invalid user name or password", await refused.Content.ReadAsStringAsync());

        browser = await LoggedIn();
        Assert.Contains("Logout (admin)", await browser.Get("/Home/Home"));
        await browser.Client.GetAsync("/Account/Login/Logout");
        Assert.Equal(HttpStatusCode.Redirect, (await browser.Client.GetAsync("/Home/Home")).StatusCode);
    }

    [Fact]
    public async Task AnUpdateReportedAtLoginIsShownOnTheUpdatePage()
    {
        await Configure();
        var browser = host.NewBrowser();
        var update = JsonSerializer.Serialize(new { HasNewerVersion = true, NewestVersionNumber = "9.9.9", ChangeLogUrl = "http://127.0.0.1/changelog" });
        await browser.Post("/Account/Login/", "/Account/Login/LoginUser", ("Name", "admin"), ("Password", AdminPassword), ("UpdateJson", update));
        Assert.Contains("9.9.9", await browser.Get("/UpdateAvailable/UpdateAvailable"));
    }

    [Fact]
    public async Task AnUpdateReportedAtAFailedLoginIsNotStored()
    {
        await Configure();
        var update = JsonSerializer.Serialize(new { HasNewerVersion = true, NewestVersionNumber = "8.8.8", ChangeLogUrl = "http://127.0.0.1/changelog" });
        await host.NewBrowser().Post("/Account/Login/", "/Account/Login/LoginUser", ("Name", "admin"), ("Password", "wrong1"), ("UpdateJson", update));
        Assert.DoesNotContain("8.8.8", await (await LoggedIn()).Get("/UpdateAvailable/UpdateAvailable"));
    }

    [Fact]
    public async Task AnUnauthenticatedRequestIsSentToTheLogin()
    {
        var response = await host.NewBrowser().Client.GetAsync("/Settings/GeneralTab");
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.StartsWith("/Account/Login/", response.Headers.Location!.AbsolutePath);
    }

    [Theory]
    [InlineData("/Home/Home", "NORLEREX Smart")]
    [InlineData("/SystemOverview/SystemData", "Industry 4.0 activated")]
    [InlineData("/SystemOverview/ThirdPartyLicences", "MessagePack")]
    [InlineData("/NorlerexStore/SoftwareStoreActivations", "NORLEREX Smart runtime")]
    [InlineData("/NorlerexStore/SoftwareStoreIndustrie40", "moduleId=industry40")]
    [InlineData("/NorlerexStore/SoftwareBuy", "<table>")]
    [InlineData("/Settings/Licence", "Licence test days remaining")]
    [InlineData("/Settings/Industry40", "moduleId=industry40")]
    [InlineData("/Service/Help?topic=MenuServiceBackup&breadcrumb=MenuServiceHelp", "Service backup")]
    [InlineData("/Service/PlcIntegration", "OPC UA server")]
    [InlineData("/Service/Backup", "data-read-url=\"/Service/Backup/ReadBackupFiles\"")]
    [InlineData("/Account/ApiToken", "id=\"api-token\"")]
    public async Task APageOfEachAreaShowsItsData(string page, string expected)
    {
        var browser = await LoggedIn();
        Assert.Contains(expected, await browser.Get(page));
    }

    [Fact]
    public async Task GeneralSettingsAreSavedThroughTheApi_AndAnEmptyDeviceNameIsShownAsAnError()
    {
        var browser = await LoggedIn();
        var saved = await browser.Post("/Settings/General", "/Settings/General/Edit", ("DeviceName", "Renamed device"), ("SelectedLanguage", "en"), ("LoggingSetting", "Always"));
        Assert.Equal("", await saved.Content.ReadAsStringAsync());
        Assert.Contains("value=\"Renamed device\"", await browser.Get("/Settings/General"));

        var refused = await browser.Post("/Settings/General", "/Settings/General/Edit", ("DeviceName", ""), ("SelectedLanguage", "en"), ("LoggingSetting", "Always"));
        Assert.Contains("This field must not be empty.", await refused.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SecuritySettingsAreSavedThroughTheApi()
    {
        var browser = await LoggedIn();
        var saved = await browser.Post("/Settings/Security", "/Settings/Security/Edit", ("SelectedAllowHttpValue", "true"), ("SelectedAllowAccessFromWideAreaNetwork", "true"));
        var page = await saved.Content.ReadAsStringAsync();
        Assert.Contains("alert-success", page);
        Assert.Contains("<option selected=\"selected\" value=\"True\"", page);
    }

    [Fact]
    public async Task ProcedureSettingsAreSaved_AndTheOpcUaServerIsBrowsedOnTheNewPort_AndSyncListsTheDeviceNodes()
    {
        var browser = await LoggedIn();
        var port = SmartSiteHost.FreePort().ToString();
        var settings = await browser.Post("/Procedure/Settings", "/Procedure/Settings/SaveSettings", ("AutoStartServer", "true"), ("ServerPort", port), ("IpAddressOrHostname", "127.0.0.1"));
        Assert.Contains("alert-success", await settings.Content.ReadAsStringAsync());
        Assert.Contains($"value=\"{port}\"", await browser.Get("/Procedure/Settings"));

        var overview = await browser.Get("/Procedure/OverallView");
        Assert.Contains($":{port} Server running", overview);
        Assert.Contains("ns=2;s=NORLEREX Smart/Devices", overview);
        var sync = await browser.Get("/Procedure/Sync");
        Assert.Contains("Local server: True", sync);
        Assert.Contains("<code>ns=2;s=NORLEREX Smart/Devices/General/OpenProtocol</code>", sync);

        var read = await browser.Client.PostAsJsonAsync("/Procedure/OverallView/ReadVariableValue", "ns=2;s=NORLEREX Smart/Devices/General/OpenProtocol/OpenProtocolDevices/0/Id");
        Assert.Equal("0", (await read.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("value").GetString());
    }

    [Fact]
    public async Task ProcedureSettingsWithPortZeroAreRefused_AndThePageKeepsTheHostChoices()
    {
        var browser = await LoggedIn();
        var refused = await browser.Post("/Procedure/Settings", "/Procedure/Settings/SaveSettings", ("AutoStartServer", "true"), ("ServerPort", "0"), ("IpAddressOrHostname", "localhost"));
        var page = await refused.Content.ReadAsStringAsync();
        Assert.Contains("This field must not be empty.", page);
        Assert.Contains("<option selected=\"selected\" value=\"localhost\">localhost</option>", page);
    }

    [Fact]
    public async Task ProcedureSecurityIsSavedThroughTheApi()
    {
        var browser = await LoggedIn();
        var security = await browser.Post("/Procedure/Security", "/Procedure/Security/SaveSecuritySettings",
            ("General.SecurityMode", "None"), ("General.SecurityAlgorithm", "Basic256"), ("Authentication.AuthenticationMode", "Anonymous"));
        Assert.Contains("alert-success", await security.Content.ReadAsStringAsync());
        Assert.Contains("<option selected=\"selected\" value=\"None\">", await browser.Get("/Procedure/Security"));
    }

    [Fact]
    public async Task AUserIsCreatedEditedAndDeleted_AndAnOperatorMayNotAdministerUsers()
    {
        var browser = await LoggedIn();
        var name = "u" + Guid.NewGuid().ToString("N")[..8];
        var created = await browser.Post("/Settings/UserAdministrationCreate", "/Settings/UserAdministrationCreate/Create",
            ("UserName", name), ("SelectedUserGroup", "Operator"), ("IsUserActive", "true"), ("NewPassword", "pass12"), ("ConfirmNewPassword", "pass12"));
        Assert.Contains("messageKey=UserAdministrationCreateSuccessfullyCreated", created.Headers.Location!.OriginalString);
        var overview = await browser.Get(created.Headers.Location.OriginalString);
        Assert.Contains("User administration create successfully created", overview);
        var userId = System.Text.RegularExpressions.Regex.Match(overview, $"<li>{name}\\s*<a href=\"/Settings/UserAdministrationEdit\\?userId=(\\w+)").Groups[1].Value;

        var operatorBrowser = await LoggedIn(name, "pass12");
        Assert.Equal(HttpStatusCode.Redirect, (await operatorBrowser.Client.GetAsync("/Settings/UserAdministrationOverview")).StatusCode);

        var edited = await browser.Post($"/Settings/UserAdministrationEdit?userId={userId}", "/Settings/UserAdministrationEdit/Edit",
            ("UserId", userId), ("UserName", name + "x"), ("SelectedUserGroup", "Supervisor"), ("IsUserActive", "true"));
        Assert.Contains("alert-success", await edited.Content.ReadAsStringAsync());

        var deleted = await browser.Post($"/Settings/UserAdministrationDelete?userId={userId}", "/Settings/UserAdministrationDelete/DeleteUser", ("UserId", userId));
        Assert.DoesNotContain(name, await browser.Get(deleted.Headers.Location!.OriginalString));
    }

    [Fact]
    public async Task PasswordIsChanged_AndANewApiTokenIsCreated()
    {
        var browser = await LoggedIn();
        var changed = await browser.Post("/Account/ChangePassword", "/Account/ChangePassword/ChangePassword",
            ("OldPassword", AdminPassword), ("NewPassword", AdminPassword), ("ConfirmNewPassword", AdminPassword));
        Assert.Contains("alert-success", await changed.Content.ReadAsStringAsync());

        var before = await browser.Get("/Account/ApiToken");
        var created = await browser.Post("/Account/ApiToken", "/Account/ApiToken/CreateApiToken");
        var after = await created.Content.ReadAsStringAsync();
        Assert.Contains("alert-success", after);
        Assert.NotEqual(ApiToken(before), ApiToken(after));
    }

    private static string ApiToken(string page) => System.Text.RegularExpressions.Regex.Match(page, "id=\"api-token\">([^<]*)<").Groups[1].Value;

    [Fact]
    public async Task SystemMessagesArePagedAndSortedOnTheServer_ShownInDetail_AndDeleted()
    {
        var storage = host.ApiServices.CreateScope().ServiceProvider.GetRequiredService<ISystemMessageServiceDb>();
        for (var i = 0; i < 3; i++) storage.Insert(PossibleSystemMessageDbCreater.ForDebug(new Exception("grid " + i)));
        var browser = await LoggedIn();

        async Task<JsonElement> Grid(string query) => await (await browser.Client.PostAsync("/SystemOverview/SystemMessagesOverview/DataForGrid" + query, null)).Content.ReadFromJsonAsync<JsonElement>();
        var all = await Grid("");
        var ids = all.GetProperty("Data").EnumerateArray().Select(m => m.GetProperty("SystemMessageId").GetInt32()).ToList();
        Assert.True(ids.Count >= 3);

        var firstPage = await Grid("?page=1&pageSize=2&sort=SystemMessageId-desc");
        Assert.Equal(ids.Count, firstPage.GetProperty("Total").GetInt32());
        Assert.Equal(new[] { ids.Max(), ids.OrderDescending().ElementAt(1) }, firstPage.GetProperty("Data").EnumerateArray().Select(m => m.GetProperty("SystemMessageId").GetInt32()));
        var lastPage = await Grid($"?page={(ids.Count + 1) / 2}&pageSize=2&sort=SystemMessageId-desc");
        Assert.Equal(ids.Min(), lastPage.GetProperty("Data").EnumerateArray().Last().GetProperty("SystemMessageId").GetInt32());

        Assert.Contains("grid", await browser.Get($"/SystemOverview/SystemMessagesDetail?messageId={ids.Max()}"));

        var deleted = await browser.Post("/SystemOverview/SystemMessagesOverview", "/SystemOverview/SystemMessagesOverview/DeleteAllSystemMessages");
        Assert.Contains("System messages successfully deleted all", await browser.Get(deleted.Headers.Location!.OriginalString));
        Assert.Equal(0, (await Grid("")).GetProperty("Total").GetInt32());
    }
}
