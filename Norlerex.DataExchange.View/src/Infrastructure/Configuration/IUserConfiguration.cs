/*
 * Declares stored settings that record the last version check: its date, the version seen and a
 * skip interval.
 */
namespace Norlerex.DataExchange.View.Infrastructure.Configuration
{
	public interface IUserConfiguration
	{
		System.String VersionLastCheckedVersion { get; set; }

		System.Int32 VersionIntervalToSkipForNextCheck { get; set; }

		System.DateTime VersionLastCheckDate { get; set; }

		/// <summary>
		/// Sets all three version-check values in one call.
		/// </summary>
		void ResetVersionCheck(System.DateTime lastCheckDate, System.String lastCheckedVersion, System.Int32 intervalToSkipForNextCheck);
	}
}
