/*
 * Pairs a feature with its keys, usage times and a stored Hash. WasManipulated recomputes the hash
 * through LicenceHash and reports a mismatch as manipulation, except while a debugger is attached.
 */
using System;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.License.Model.Infrastructure;

namespace Norlerex.License.Model
{
    public class AppLicence
    {
        public AppLicence(AppFeature feature, AppLicenceKeys licenceKeys)
        {
            Feature = feature;
            LicenceKeys = licenceKeys;
        }

        public AppLicence(AppFeature feature)
        {
            Feature = feature;
            LicenceKeys = new AppLicenceKeys();
        }

        public AppFeature Feature { get; set; }
        public AppLicenceKeys LicenceKeys { get; set; }
        public DateTime? FirstUsage { get; set; }
        public DateTime? LastUsage { get; set; }
        public ushort TimeSpanLicenseValidInDays { get; set; }

        public string DeviceSoftwareVersion { get; set; }

        public string Hash { get; set; }

        public bool WasManipulated
        {
            get
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    return false;
                }

                // The helper is true when FirstUsage is set or Hash is non-empty; a licence with
                // neither skips the hash check and reports no manipulation.
                if (!IsOlderProductsWithoutFirstUsage())
                {
                    return false;
                }

                LicenceHash licenceHash = new();
                // The recomputed Base64 hash is matched against the stored one without regard to
                // letter case.
                return !licenceHash.GetHash(this).IsTheSameIgnoreCase(Hash);
            }
        }

        private bool IsOlderProductsWithoutFirstUsage()
        {
            return FirstUsage.HasValue || !string.IsNullOrEmpty(Hash);
        }

        public override string ToString()
        {
            return $"{Feature}, {LicenceKeys}";
        }
    }
}
