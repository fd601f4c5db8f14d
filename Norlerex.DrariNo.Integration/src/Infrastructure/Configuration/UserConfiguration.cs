using System;
using System.Globalization;
using Norlerex.DrariNo.Integration.Infrastructure.Registry;
using Norlerex.DrariNo.Integration.Properties;

namespace Norlerex.DrariNo.Integration.Infrastructure.Configuration
{
    /// <summary>
    /// Keeps the choices in the current user's registry key of the product.
    /// </summary>
    public class UserConfiguration : IUserConfiguration
    {
        private const string Root = "HKEY_CURRENT_USER";
        private static readonly string SubKey = "Software\\Norlerex\\" + Resources.ProductName;
        private readonly IRegistryService RegistryService;

        public UserConfiguration(IRegistryService registryService)
        {
            RegistryService = registryService;
        }

        public DateTime VersionLastCheckDate =>
            DateTime.TryParse(Read(nameof(VersionLastCheckDate)), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var date) ? date : DateTime.MinValue;

        public string VersionLastCheckedVersion => Read(nameof(VersionLastCheckedVersion));

        public int VersionIntervalToSkipForNextCheck =>
            int.TryParse(Read(nameof(VersionIntervalToSkipForNextCheck)), NumberStyles.Integer, CultureInfo.InvariantCulture, out var days) ? days : 0;

        public void ResetVersionCheck(DateTime lastCheckDate, string lastCheckedVersion, int intervalToSkipForNextCheck)
        {
            Write(nameof(VersionLastCheckDate), lastCheckDate.ToString("o", CultureInfo.InvariantCulture));
            Write(nameof(VersionLastCheckedVersion), lastCheckedVersion);
            Write(nameof(VersionIntervalToSkipForNextCheck), intervalToSkipForNextCheck.ToString(CultureInfo.InvariantCulture));
        }

        private string Read(string key) => RegistryService.ReadStringValue(Root, SubKey, key, string.Empty);

        private void Write(string key, string value) => RegistryService.WriteStringValue(Root, SubKey, key, value ?? string.Empty);
    }
}
