/*
 * Defines licensing key kinds and hardware types, each with an explicit numeric value.
 */
namespace Norlerex.License.Model.EzmAlgorithm;

public enum AppLicenseKeyType
{
    RequestKey = 1,
    ReleaseKey = 2,
    DeleteKey = 3
}

public enum AppHardwareType
{
    Hdd = 1,
    Mac = 5
}
