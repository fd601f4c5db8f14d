using System;

namespace Norlerex.DataExchange.View.Infrastructure.Configuration
{
    /// <summary>
    /// The user's update-check state for this run.
    /// </summary>
    public class UserConfiguration : IUserConfiguration
    {
        public string VersionLastCheckedVersion { get; set; }

        public int VersionIntervalToSkipForNextCheck { get; set; }

        public DateTime VersionLastCheckDate { get; set; }

        public void ResetVersionCheck(DateTime lastCheckDate, string lastCheckedVersion, int intervalToSkipForNextCheck)
        {
            VersionLastCheckDate = lastCheckDate;
            VersionLastCheckedVersion = lastCheckedVersion;
            VersionIntervalToSkipForNextCheck = intervalToSkipForNextCheck;
        }
    }
}
