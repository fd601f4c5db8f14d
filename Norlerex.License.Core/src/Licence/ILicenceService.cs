/*
 * Contract for a licence algorithm: it exposes a validator and an order serialiser, and it fills
 * request, shutoff and unlock keys on an AppLicence.
 */
using Norlerex.License.Model;

namespace Norlerex.License.Core.Services.Licence
{
    public interface ILicenceService
    {
        ILicenceValidator Validator { get; }        
        ILicenseOrderSerialisation OrderSerialisation { get; }

        void GenerateRequestKey(AppLicence appLicence, AppLicencePattern licencePattern);
        void GenerateShutoffKey(AppLicence appLicence, AppLicencePattern licencePattern);
        void Unlock(AppLicence appLicence, string unlockKey);
    }
}
