/*
 * Serves the third-party licence text from resources, formatted for HTML display.
 */
namespace Norlerex.Pks.Website.Areas.SystemOverview.ThirdPartyLicences
{
    public class ThirdPartyLicencesViewModel
    {
        public ThirdPartyLicencesViewModel()
        {
            LicencesThirdParty = WebsiteResources.ThirdPartyLicences;
            // Only Environment.NewLine is replaced, so line breaks in another platform's style
            // stay unchanged.
            LicencesThirdParty = LicencesThirdParty.Replace(System.Environment.NewLine, @"<br/>");
        }

        public string LicencesThirdParty { get; set; }
    }
}
