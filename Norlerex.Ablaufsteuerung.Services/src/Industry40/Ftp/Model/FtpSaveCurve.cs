namespace Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Ftp.Model {
	/// <summary>
	/// Enables the storing of an achieved curve as a file on the configured ftp server
	/// </summary>
	public enum FtpSaveCurve {
		/// <summary>
		/// Feature is disabled
		/// </summary>
		Inactive = 0 ,

		/// <summary>
		/// Feature is activated
		/// </summary>
		Active = 1
		}
	}
