/*
 * Contract for V1 licences: generate one from a request key and feature id, read key details,
 * verify keys, and check relock keys.
 */
namespace Norlerex.License.Model.EzmAlgorithm.V1Algorithm;

public interface IEzmV1LicenseAlgorithm
{
    string GenerateLicense(string requestKey, int featureId);

    LicenseDetails GetLicenseDetails(string key);

    ushort VerifyLicense(string requestKey, string releaseKey, int uniqueId);

    bool CheckRelockKey(string requestKey, string releaseKey, string relockKey);
}
