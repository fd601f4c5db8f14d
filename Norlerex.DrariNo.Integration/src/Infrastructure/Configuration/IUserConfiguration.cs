using System;

namespace Norlerex.DrariNo.Integration.Infrastructure.Configuration
{
    /// <summary>
    /// The user's stored choices: when the update check last ran and how long to wait for the next.
    /// </summary>
    public interface IUserConfiguration
    {
        DateTime VersionLastCheckDate { get; }

        string VersionLastCheckedVersion { get; }

        int VersionIntervalToSkipForNextCheck { get; }

        void ResetVersionCheck(DateTime lastCheckDate, string lastCheckedVersion, int intervalToSkipForNextCheck);
    }
}
