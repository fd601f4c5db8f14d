using System.Text;
using System.Text.RegularExpressions;

namespace Norlerex.Smart.Website.Tests;

/// <summary>
/// The store detail page, the audit modal and the main menu, with the security module locked as
/// it stays without an unlock file.
/// </summary>
public sealed partial class SiteTests
{
    [Fact]
    public async Task TheSecurityModuleDetailHandsOutItsRequestKey_AndRefusesAWrongUnlockFile()
    {
        var browser = await LoggedIn();
        var detail = await browser.Get("/NorlerexStore/SoftwareDetail?moduleId=security&controllerOrigin=SoftwareStoreActivations&controllerOriginAction=Index");
        Assert.Contains("Security and tracking", detail);
        Assert.DoesNotContain("SoftwareDetail/Deactivate", detail);

        var requestKey = await browser.Client.GetAsync("/NorlerexStore/SoftwareDetail/ActivateFile?moduleId=security");
        Assert.StartsWith("Request_", requestKey.Content.Headers.ContentDisposition!.FileName!.Trim('"'));

        var token = Regex.Match(detail, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        var form = new MultipartFormDataContent
        {
            { new StringContent("security"), "moduleId" },
            { new StringContent(token), "__RequestVerificationToken" },
            { new ByteArrayContent(Encoding.ASCII.GetBytes(new string('1', 32))), "file", "Release.key" }
        };
        var refused = await (await browser.Client.PostAsync("/NorlerexStore/SoftwareDetail/Upload", form)).Content.ReadAsStringAsync();
        Assert.Contains("unlock file is invalid", refused);
        Assert.Contains("Deactivated", refused);
    }

    [Fact]
    public async Task TheAuditModalSaysItNeedsTheSecurityModule()
    {
        var browser = await LoggedIn();
        Assert.Contains("The audit trail needs the security module.", await browser.Get("/Infrastructure/Audit/AuditModalContent?modalType=GeneralSettings"));
    }

    [Fact]
    public async Task EveryMainMenuEntryOpens()
    {
        var browser = await LoggedIn();
        var menu = Regex.Match(await browser.Get("/Home/Home"), "<nav id=\"main-menu\">(.*?)</nav>", RegexOptions.Singleline).Groups[1].Value;
        foreach (var link in Regex.Matches(menu, "href=\"([^\"]+)\"").Select(m => m.Groups[1].Value).Where(l => !l.Contains("Logout")))
            await browser.Get(link);
    }
}
