/*
 * Computes the value stored in AppLicence.Hash. It concatenates the first usage date, catalogue
 * number and request key and appends the Pepper constant. The text is then encoded as UTF-16
 * little-endian, hashed with SHA-256 and returned as 44 Base64 characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.License.Model.Infrastructure
{
    public class LicenceHash
    {
        private const string Pepper = "PEPPER_PLACEHOLDER";

        public string GetHash(AppLicence appLicence)
        {
            // String concatenation treats a null catalogue number or request key as empty.
            return CalculateHashedPassword(GetFirstUsageAsString(appLicence.FirstUsage) +
                                           appLicence.Feature.CatalogueNumber + appLicence.LicenceKeys.RequestKey);
        }

        private static string GetFirstUsageAsString(DateTime? appLicenceFirstUsage)
        {
            if (!appLicenceFirstUsage.HasValue)
            {
                return string.Empty;
            }

            // The invariant format keeps the hash the same across machine cultures.
            return appLicenceFirstUsage.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string CalculateHashedPassword(string clearpwd)
        {
            using SHA256 sha2 = SHA256.Create();
            return Convert.ToBase64String(sha2.ComputeHash(Encoding.Unicode.GetBytes(clearpwd + Pepper)));
        }
    }
}
