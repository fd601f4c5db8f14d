using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Norlerex.License.Core.Properties;
using Norlerex.License.Model;
using Norlerex.License.Model.EzmAlgorithm.Services;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;

namespace Norlerex.License.Core.Services.Licence.EzmAlgorithm
{
    /// <summary>
    /// Request and shutoff files are text lines "name=value" with the feature and the key; an
    /// unlock file holds the unlock key alone, as text (.key, .txt) or in a gzipped tar (.tar.gz)
    /// whose first data block is the key.
    /// </summary>
    public sealed class EzmLicenseOrderSerialisationService : ILicenseOrderSerialisation
    {
        private const string FeatureId = "Feature Id";
        private const string Feature = "Feature";
        private const string OrderNumber = "Order Number";
        private const string RequestKey = "Request Key";
        private const string ShutoffKey = "Shutoff Key";
        private const int TarHeaderSize = 512;

        private readonly EzmLicenseV1Format LicenseV1Format = new();
        private readonly LicenseV1Dictionaries V1Dictionaries = new();

        public AppLicence ReadUnlockLicense(string fileName)
        {
            byte[] content = File.ReadAllBytes(fileName);
            string unlockKey = IsGZip(content)
                ? Encoding.ASCII.GetString(Unzip(content).Skip(TarHeaderSize).Take(TarHeaderSize).ToArray())
                : Encoding.UTF8.GetString(content);
            AppLicenceKeys keys = new() { UnlockKey = unlockKey.Trim('\0', ' ', '\r', '\n', '\t', '\uFEFF') };
            return new AppLicence(new AppFeature(0, string.Empty, string.Empty), keys);
        }

        public AppLicence ReadRequestFile(string fileName)
        {
            Dictionary<string, string> values = File.ReadAllLines(fileName)
                .Select(line => line.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2)
                .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
            AppFeature feature = new(int.Parse(values[FeatureId], CultureInfo.InvariantCulture), values[Feature], values[OrderNumber]);
            return new AppLicence(feature, new AppLicenceKeys { RequestKey = values[RequestKey] });
        }

        public void WriteRequestFile(AppLicence appLicense, string filePath)
        {
            File.WriteAllLines(filePath, FeatureLines(appLicense).Append($"{RequestKey}={appLicense.LicenceKeys.RequestKey}"));
        }

        public void WriteShutoffFile(AppLicence appLicense, string filePath)
        {
            File.WriteAllLines(filePath, FeatureLines(appLicense)
                .Append($"{RequestKey}={appLicense.LicenceKeys.RequestKey}")
                .Append($"{ShutoffKey}={appLicense.LicenceKeys.ShutoffKey}"));
        }

        public string GetUnlockFileContent(AppLicence appLicense)
        {
            return appLicense.LicenceKeys.UnlockKey;
        }

        /// <summary>
        /// V1 keys of the features that need a .tar.gz go into the tar template; the others are the
        /// key as text.
        /// </summary>
        public byte[] GetUnlockFileContentAsByteArray(AppLicence appLicense, string orderNumber, string serialNumber)
        {
            if (LicenseV1Format.IsV1Key(appLicense.LicenceKeys.UnlockKey) &&
                V1Dictionaries.GetNeedsTarGzFromUniqueId(appLicense.Feature.UniqueIdentifierForYourFeature))
            {
                return CreateTarFile.TarCreateFromStream(LicenseResources.Ast11LicenseTar, appLicense.LicenceKeys.UnlockKey,
                    CreateFileNameCreator().CreateV1KeyFileName(appLicense));
            }

            return Encoding.ASCII.GetBytes(GetUnlockFileContent(appLicense));
        }

        public string GetUnlockFileName(AppLicence appLicense, string productOrderNumber, string orderNumber, string serialNumber)
        {
            return CreateFileNameCreator().CreateReleaseFileName(appLicense, productOrderNumber, orderNumber, serialNumber);
        }

        private ReleaseFileNameCreator CreateFileNameCreator()
        {
            return new ReleaseFileNameCreator(LicenseV1Format, V1Dictionaries);
        }

        private static IEnumerable<string> FeatureLines(AppLicence appLicense)
        {
            yield return $"{FeatureId}={appLicense.Feature.UniqueIdentifierForYourFeature.ToString(CultureInfo.InvariantCulture)}";
            yield return $"{Feature}={appLicense.Feature.NameOfYourFeature}";
            yield return $"{OrderNumber}={appLicense.Feature.CatalogueNumber}";
        }

        private static bool IsGZip(byte[] content)
        {
            return content.Length > 2 && content[0] == 0x1F && content[1] == 0x8B;
        }

        private static byte[] Unzip(byte[] content)
        {
            using MemoryStream unzipped = new();
            using (GZipStream gzip = new(new MemoryStream(content), CompressionMode.Decompress))
            {
                gzip.CopyTo(unzipped);
            }

            return unzipped.ToArray();
        }
    }
}
