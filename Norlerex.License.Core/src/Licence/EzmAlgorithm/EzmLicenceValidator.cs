using System;
using Norlerex.License.Model;
using Norlerex.License.Model.EzmAlgorithm.Services;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;

namespace Norlerex.License.Core.Services.Licence.EzmAlgorithm
{
    /// <summary>
    /// Checks a licence's keys with the V1 algorithm; the information text is the algorithm's
    /// result message.
    /// </summary>
    public sealed class EzmLicenceValidator : ILicenceValidator
    {
        private readonly IEzmV1LicenseAlgorithm EzmV1LicenseAlgorithm;

        public EzmLicenceValidator() : this(new EzmV1LicenseAlgorithm())
        {
        }

        public EzmLicenceValidator(IEzmV1LicenseAlgorithm ezmV1LicenseAlgorithm)
        {
            EzmV1LicenseAlgorithm = ezmV1LicenseAlgorithm;
        }

        /// <summary>
        /// Valid when the stored request key carries this machine's adapter address and the unlock
        /// key is the release key made for it.
        /// </summary>
        public bool IsValid(AppLicence appLicence, out string informationText)
        {
            return Verify(appLicence, keys => keys.RequestKey, true, out informationText);
        }

        /// <summary>
        /// Valid when the shutoff key, a request key made on the same machine for the feature,
        /// fits the licence's release key.
        /// </summary>
        public bool IsValidShutoff(AppLicence appLicence, out string informationText)
        {
            return Verify(appLicence, keys => keys.ShutoffKey, false, out informationText);
        }

        private bool Verify(AppLicence appLicence, Func<AppLicenceKeys, string> requestKey, bool ofThisMachine, out string informationText)
        {
            if (appLicence == null)
            {
                informationText = "No licence";
                return false;
            }

            try
            {
                // 5: "Hardware Id not valid for this device", e.g. a licence store copied from another machine.
                ushort result = ofThisMachine && !IsOfThisMachine(appLicence) ? (ushort)5 : EzmV1LicenseAlgorithm.VerifyLicense(requestKey(appLicence.LicenceKeys),
                    appLicence.LicenceKeys.UnlockKey, appLicence.Feature.UniqueIdentifierForYourFeature);
                informationText = LicenseResultMessages.HasMessage(result)
                    ? LicenseResultMessages.GetMessage(result)
                    : result.ToString(System.Globalization.CultureInfo.InvariantCulture);
                return result == 0;
            }
            catch (Exception ex)
            {
                informationText = ex.Message;
                return false;
            }
        }

        private bool IsOfThisMachine(AppLicence appLicence)
        {
            string thisMachine = new RequestKeyGenerator().GenerateRequestKey(appLicence.Feature.UniqueIdentifierForYourFeature, AppLicencePattern.Activation);
            return EzmV1LicenseAlgorithm.GetLicenseDetails(thisMachine).HardwareId == EzmV1LicenseAlgorithm.GetLicenseDetails(appLicence.LicenceKeys.RequestKey).HardwareId;
        }
    }
}
