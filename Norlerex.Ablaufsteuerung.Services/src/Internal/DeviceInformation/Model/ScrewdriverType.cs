namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeviceInformation.Model {
	/// <summary>
	/// Possible screwdriver types
	/// </summary>
	public enum ScrewdriverType {
		/// <summary>
		/// Handheld screwdriver
		/// </summary>
		Handheld,

		/// <summary>
		/// Stationary screwdriver
		/// </summary>
		Stationary
		}
	}
