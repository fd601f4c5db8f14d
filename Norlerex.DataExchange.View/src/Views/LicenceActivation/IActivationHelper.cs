/*
 * Contract for licence activation: a stored request key that can be created and saved to a file,
 * plus loading, merging, validating and activating an AppLicence.
 */
using Norlerex.License.Core.Model;

namespace Norlerex.DataExchange.View.Views.LicenceActivation
{
    using System;

    public interface IActivationHelper
    {
        String CurrentStoredRequestKey { get; }

        Boolean HasRequestKey { get; }

        AppLicence GetMergedAppLicenceFromFile(String fileName);

        AppLicence LoadLicenceOrDefault();

        Boolean IsValidLicence();

        void CreateDefaultRequestKey();

        void SaveRequestFile(String fileName);

        void ActivateNewAppLicence(AppLicence appLicence);
    }
}
