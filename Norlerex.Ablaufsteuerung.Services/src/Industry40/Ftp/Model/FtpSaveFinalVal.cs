namespace Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Ftp.Model {
	/// <summary>
	/// Enables the storing of the final value of an achieved screwing as a file on the configured ftp server
	/// </summary>
	public enum FtpSaveFinalVal {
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
