/*
 * Turns an uploaded Base64 release key file into a licence object. The content is decoded into a
 * temporary file, and the serializer reads the unlock key from it into module.ReleaseKey. The
 * module, now carrying that key, is returned as an AppLicence.
 */
using Norlerex.License.Core.Services.Licence;
using Norlerex.License.Model;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;

namespace Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure
{
    public class ActivationRequestAppLicenseReader
    {
        private readonly ILicenseOrderSerialisation LicenseOrderSerialisation;

        public ActivationRequestAppLicenseReader(ILicenseOrderSerialisation licenseOrderSerialisation)
        {
            LicenseOrderSerialisation = licenseOrderSerialisation;
        }

        public virtual AppLicence? ReadAppLicenseWithReleaseKey(ActivatableModule module, string fileContent)
        {
            var fileName = Path.GetTempFileName();

            try
            {
                // Invalid Base64 or a failed write lands in the catch and yields null, which
                // ActivationController reports as an unreadable release key.
                WriteRequestBodyToTempFile(fileName, fileContent);
            }
#pragma warning disable CA1031
            catch (Exception)
            {
                DeleteTempFile(fileName);
                return null;
            }
#pragma warning restore CA1031

            // Only decoding and writing are guarded; exceptions from reading the unlock licence
            // leave this method.
            ReadReleaseKey(fileName, module);
            DeleteTempFile(fileName);

            // This changes the caller's module, so the caller also sees the new ReleaseKey.
            return module.AsLicenseObject();
        }

        private static void DeleteTempFile(string fileName)
        {
            try
            {
                File.Delete(fileName);
            }
#pragma warning disable CA1031
            catch (Exception)
            {
                // Do nothing
            }
#pragma warning restore CA1031
        }

        private void ReadReleaseKey(string fileName, ActivatableModule module)
        {
            var appLicense = LicenseOrderSerialisation.ReadUnlockLicense(fileName);
            module.ReleaseKey = appLicense.LicenceKeys.UnlockKey;
        }

        private static void WriteRequestBodyToTempFile(string fileName, string fileContent)
        {
            var binary = Convert.FromBase64String(fileContent);
            File.WriteAllBytes(fileName, binary);
        }
    }
}
