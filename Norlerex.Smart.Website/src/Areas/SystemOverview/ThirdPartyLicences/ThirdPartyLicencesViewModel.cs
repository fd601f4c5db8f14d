/*
 * Loads the licence text from embedded resources and replaces each Environment.NewLine with
 * "<br/>" for display as HTML.
 */
using System.ComponentModel.DataAnnotations;


namespace Norlerex.Smart.Website.Areas.SystemOverview.ThirdPartyLicences;

public class ThirdPartyLicencesViewModel
{
    public ThirdPartyLicencesViewModel()
    {
        LicencesThirdParty = WebsiteResources.ThirdPartyLicences;
        LicencesThirdParty = LicencesThirdParty.Replace(Environment.NewLine,"<br/>", StringComparison.InvariantCultureIgnoreCase);
    }
    public string LicencesThirdParty { get; set; }
}
