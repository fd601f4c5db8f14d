/*
 * Lists the licence patterns an app licence can follow, with explicit, non-contiguous numeric
 * values and None as zero.
 */
namespace Norlerex.License.Model;

public enum AppLicencePattern
{
    None = 0,
    HardwareOnly = 1,
    FeatureOnly = 2,
    CatalogueFeaturePatternWithoutLicenceNumber = 3,
    Activation = 4,
    LicenceKey = 5,
    Single = 6,
    PksOem = 7,
    Demo = 9,
    LicenseTerm30Days = 12,        //rent
    LicenseTermProductRelated = 13 //product-related
}
