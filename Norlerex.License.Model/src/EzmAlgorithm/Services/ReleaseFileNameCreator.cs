/*
 * Builds the file name for a licence release. CreateReleaseFileName picks the layout from the
 * unlock key. A key with V1 shape gets "license", the two-digit feature id, order and serial
 * number, and an ending of ".tar.gz" or ".key" taken from LicenseV1Dictionaries. Any other key
 * gets "Release", the product order number, order and serial number, a local timestamp and ".txt".
 * Every helper appends to one shared StringBuilder, so their call order is the name's layout.
 * CreateV1KeyFileName yields only the prefix, the feature id and ".key".
 */
using System;
using System.Globalization;
using System.Text;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;

namespace Norlerex.License.Model.EzmAlgorithm.Services
{
    public sealed class ReleaseFileNameCreator : IReleaseFileNameCreator
    {
        private readonly EzmLicenseV1Format LicenseV1Format;
        private readonly LicenseV1Dictionaries V1Dictionaries;

        public ReleaseFileNameCreator(EzmLicenseV1Format licenseV1Format, LicenseV1Dictionaries v1Dictionaries)
        {
            LicenseV1Format = licenseV1Format;
            V1Dictionaries = v1Dictionaries;
        }

        public string CreateReleaseFileName(AppLicence appLicense, string productOrderNumber, string orderNumber,
            string serialNumber)
        {
            StringBuilder releaseFileNameBuilder = new();

            // A null or empty unlock key is not V1, so it takes the V2 layout; the product order
            // number is read only on that path.
            if (!LicenseV1Format.IsV1Key(appLicense.LicenceKeys.UnlockKey))
            {
                CreateFileNameForV2License(productOrderNumber, orderNumber, serialNumber, releaseFileNameBuilder);
            }
            else
            {
                // Feature 3 with order "4711" and serial "S9" gives "license_03_4711_S9.tar.gz",
                // since id 3 is marked for tar.gz.
                CreateFileNameForV1License(appLicense, orderNumber, serialNumber, releaseFileNameBuilder);
            }

            return releaseFileNameBuilder.ToString();
        }

        public string CreateV1KeyFileName(AppLicence appLicense)
        {
            StringBuilder releaseFileNameBuilder = new();

            AddPrefixV1(releaseFileNameBuilder);
            AddFeatureId(appLicense, releaseFileNameBuilder);
            AddFileEndingV1Key(releaseFileNameBuilder);

            return releaseFileNameBuilder.ToString();
        }

        private void CreateFileNameForV1License(AppLicence appLicense, string orderNumber, string serialNumber,
            StringBuilder releaseFileNameBuilder)
        {
            AddPrefixV1(releaseFileNameBuilder);
            AddFeatureId(appLicense, releaseFileNameBuilder);
            AddOrderNumber(orderNumber, releaseFileNameBuilder);
            AddSerialNumber(serialNumber, releaseFileNameBuilder);

            // Ids missing from the table read as false, so their names end in ".key".
            if (V1Dictionaries.GetNeedsTarGzFromUniqueId(appLicense.Feature.UniqueIdentifierForYourFeature))
            {
                AddFileEndingV1TarGz(releaseFileNameBuilder);
                return;
            }

            AddFileEndingV1Key(releaseFileNameBuilder);
        }

        private static void CreateFileNameForV2License(string productOrderNumber, string orderNumber,
            string serialNumber, StringBuilder releaseFileNameBuilder)
        {
            AddPrefix(releaseFileNameBuilder);
            AddProductOrderNumber(productOrderNumber, releaseFileNameBuilder);
            AddOrderNumber(orderNumber, releaseFileNameBuilder);
            AddSerialNumber(serialNumber, releaseFileNameBuilder);

            AddDateTime(releaseFileNameBuilder);
            AddFileEnding(releaseFileNameBuilder);
        }

        private static void AddFileEnding(StringBuilder releaseFileNameBuilder)
        {
            releaseFileNameBuilder.Append(".txt");
        }

        private static void AddFileEndingV1Key(StringBuilder releaseFileNameBuilder)
        {
            releaseFileNameBuilder.Append(".key");
        }

        private static void AddFileEndingV1TarGz(StringBuilder releaseFileNameBuilder)
        {
            releaseFileNameBuilder.Append(".tar.gz");
        }

        private static void AddDateTime(StringBuilder releaseFileNameBuilder)
        {
            releaseFileNameBuilder.Append("_");
            // Uses local time with hyphens in place of colons, giving "_yyyy-MM-dd_HH-mm-ss". The
            // invariant culture keeps digits and separators independent of machine settings.
            releaseFileNameBuilder.Append(DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            releaseFileNameBuilder.Append("_");
            releaseFileNameBuilder.Append(DateTime.Now.ToString("HH-mm-ss", CultureInfo.InvariantCulture));
        }

        private static void AddSerialNumber(string serialNumber, StringBuilder releaseFileNameBuilder)
        {
            // Only the serial number is optional: null or empty drops it together with its
            // underscore. An empty order number still leaves its "_", so product "P1", empty order
            // and serial "S9" give "Release_P1__S9…".
            if (string.IsNullOrEmpty(serialNumber))
            {
                return;
            }

            releaseFileNameBuilder.Append("_");
            releaseFileNameBuilder.Append(serialNumber);
        }

        private static void AddOrderNumber(string orderNumber, StringBuilder releaseFileNameBuilder)
        {
            releaseFileNameBuilder.Append("_");
            releaseFileNameBuilder.Append(orderNumber);
        }


        private static void AddProductOrderNumber(string productOrderNumber, StringBuilder releaseFileNameBuilder)
        {
            releaseFileNameBuilder.Append("_");
            releaseFileNameBuilder.Append(productOrderNumber);
        }

        private static void AddPrefix(StringBuilder releaseFileNameBuilder)
        {
            releaseFileNameBuilder.Append("Release");
        }

        private static void AddPrefixV1(StringBuilder releaseFileNameBuilder)
        {
            releaseFileNameBuilder.Append("license");
        }

        private static void AddFeatureId(AppLicence appLicense, StringBuilder releaseFileNameBuilder)
        {
            releaseFileNameBuilder.Append("_");
            // Pads ids below 10 to two digits, so 7 gives "_07" and 12 gives "_12".
            releaseFileNameBuilder.Append(appLicense.Feature.UniqueIdentifierForYourFeature < 10 ? "0" : "");
            releaseFileNameBuilder.Append(appLicense.Feature.UniqueIdentifierForYourFeature);
        }
    }
}
