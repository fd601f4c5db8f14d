namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeviceInformation.Model {
	/// <summary>
	/// Possible host types
	/// </summary>
	public enum HostType {
		/// <summary>
		/// Is 1200 hardware
		/// </summary>
		Ast12
		}
	}
