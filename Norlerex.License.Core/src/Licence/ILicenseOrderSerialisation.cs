/*
 * Contract for reading unlock licences and request files into AppLicence objects, writing request
 * and shutoff files, and producing an unlock file's content as text or bytes together with a file
 * name built from order and serial numbers.
 */
using Norlerex.License.Model;

namespace Norlerex.License.Core.Services.Licence
{
    public interface ILicenseOrderSerialisation
    {       
        AppLicence ReadUnlockLicense(string fileName);
        AppLicence ReadRequestFile(string fileName);

        void WriteRequestFile(AppLicence appLicense, string filePath);
        void WriteShutoffFile(AppLicence appLicense, string filePath);

        string GetUnlockFileContent(AppLicence appLicense);
        byte[] GetUnlockFileContentAsByteArray(AppLicence appLicense, string orderNumber, string serialNumber);

        string GetUnlockFileName(
            AppLicence appLicense,
            string productOrderNumber,
            string orderNumber,
            string serialNumber);
    }
}
