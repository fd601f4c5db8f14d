using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.License.Core.Services.Activation;
using Norlerex.License.Core.Services.Licence.EzmAlgorithm;
using Norlerex.License.Core.Services.Persistence.Default;
using Norlerex.License.Model;
using Norlerex.License.Model.EzmAlgorithm;
using Norlerex.License.Model.EzmAlgorithm.Services;
using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;
using Norlerex.License.Model.Exceptions;
using Xunit;

namespace Norlerex.License.Core.Tests
{
    public class LicenceKeyTests
    {
        private readonly EzmV1LicenseAlgorithm Algorithm = new();

        private string NewRequestKey(int featureId)
        {
            AppLicence licence = new(new AppFeature(featureId, "Feature", "201820"));
            new EzmLicenceService(Algorithm).GenerateRequestKey(licence, AppLicencePattern.Activation);
            return licence.LicenceKeys.RequestKey;
        }

        [Fact]
        public void RequestKeyCarriesThisMachineAndTheFeature()
        {
            LicenseDetails details = Algorithm.GetLicenseDetails(NewRequestKey(7));

            Assert.Equal(AppLicenseKeyType.RequestKey, details.KeyType);
            Assert.Equal(7, details.LicenseNumber);
            Assert.Contains(details.HardwareId, NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetPhysicalAddress().ToString()));
        }

        [Fact]
        public void VerifyRefusesKeysThatAreNoReleaseKeyOfTheRequest()
        {
            string requestKey = NewRequestKey(7);

            Assert.Equal(3, Algorithm.VerifyLicense(requestKey, NewRequestKey(7), 7));
            Assert.Equal(8, Algorithm.VerifyLicense(requestKey, NewRequestKey(8), 7));
            Assert.Equal(10, Algorithm.VerifyLicense(requestKey, null, 7));
            Assert.Throws<LicenceInvalidException>(() => Algorithm.VerifyLicense(requestKey, "ZZZZ", 7));
        }

        [Fact]
        public void StoredLicenceWhoseRequestKeyCarriesAnotherAddressIsRefused()
        {
            char[] key = NewRequestKey(7).Replace("-", "").ToCharArray();
            int firstHardwareDigit = Base32Num.Char32ToInt(key[0]);
            key[firstHardwareDigit] = key[firstHardwareDigit] == '1' ? '2' : '1';
            AppLicence copied = new(new AppFeature(7, "Feature", "201820"), new AppLicenceKeys { RequestKey = new string(key), UnlockKey = new string(key) });

            Assert.False(new EzmLicenceValidator(Algorithm).IsValid(copied, out string text));
            Assert.Equal("Hardware Id not valid for this device", text);
        }

        [Fact]
        public void FeatureBeyondTheKeyRangeCanNeverBeVerified()
        {
            Assert.Throws<GenerateRequestKeyFailedException>(() => NewRequestKey(0));
            string requestKey = NewRequestKey(251);

            Assert.Equal(AppLicenseKeyType.RequestKey, Algorithm.GetLicenseDetails(requestKey).KeyType);
            Assert.Equal(8, Algorithm.VerifyLicense(requestKey, requestKey, 251));
        }

        [Fact]
        public void ActivationWithAWrongUnlockFileIsRefusedAndNothingIsStored()
        {
            AppFeature feature = new(7, "Feature", "201820");
            DefaultPersistence persistence = new(NorlerexFolders.UnitTest());
            EzmLicenceService service = new(Algorithm);
            DefaultActivationHelper helper = new(service, service.OrderSerialisation, persistence, feature);
            helper.CreateDefaultRequestKey();
            string requestFile = Path.GetTempFileName();
            helper.SaveRequestFile(requestFile);
            Assert.Equal(helper.CurrentStoredRequestKey, service.OrderSerialisation.ReadRequestFile(requestFile).LicenceKeys.RequestKey);

            string unlockFile = Path.GetTempFileName();
            File.WriteAllText(unlockFile, NewRequestKey(7));
            AppLicence merged = helper.GetMergedAppLicenceFromFile(unlockFile);

            ActivateLicenceException ex = Assert.Throws<ActivateLicenceException>(() => helper.ActivateNewAppLicence(merged));
            Assert.Equal("Wrong key type", ex.LicenceInformationText);
            Assert.True(string.IsNullOrEmpty(helper.LoadLicenceOrDefault().LicenceKeys.UnlockKey));
            Assert.False(helper.IsValidLicence());
        }

        [Fact]
        public void TarUnlockFileIsReadBack()
        {
            EzmLicenseOrderSerialisationService serialisation = new();
            AppLicence licence = new(new AppFeature(1, "Feature", "201820"), new AppLicenceKeys { UnlockKey = NewRequestKey(1) });
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, serialisation.GetUnlockFileContentAsByteArray(licence, "A1", "S1"));

            Assert.EndsWith(".tar.gz", serialisation.GetUnlockFileName(licence, "P", "A1", "S1"));
            Assert.Equal(licence.LicenceKeys.UnlockKey, serialisation.ReadUnlockLicense(file).LicenceKeys.UnlockKey);
        }
    }
}
