/*
 * Contract for building file names for release files and V1 key files from an app licence.
 */
namespace Norlerex.License.Model.EzmAlgorithm.Services;

public interface IReleaseFileNameCreator
{
    public string CreateReleaseFileName(AppLicence appLicense, string productOrderNumber, string orderNumber, string serialNumber);
    public string CreateV1KeyFileName(AppLicence appLicense);
}
