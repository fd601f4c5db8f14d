using System;
using System.ComponentModel;

namespace Norlerex.Common
{
    /// <summary>
    /// Licence provider of the program's licensed classes: grants a licence only while the ADS
    /// server is licensed or in its demo period.
    /// </summary>
    public class NorlerexLProv : LicenseProvider
    {
        public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (Norlerex.DCON.Server.Program.StartupLicence.IsAdsServerLicencedOrInDemo())
            {
                return new NorlerexLicense(type.FullName);
            }

            if (allowExceptions) throw new LicenseException(type, instance);
            return null;
        }

        private sealed class NorlerexLicense : System.ComponentModel.License
        {
            public NorlerexLicense(string key) => LicenseKey = key;

            public override string LicenseKey { get; }

            public override void Dispose()
            {
            }
        }
    }
}
