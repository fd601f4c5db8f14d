namespace Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Mqtt.Model {
	/// <summary>
	/// Defines the supported handling for a failed result sending
	/// </summary>
	public enum ConnectionErrorHandling {
		/// <summary>
		/// Buffers the result sending
		/// </summary>
		Buffer = 0 ,

		/// <summary>
		/// Report system failure
		/// </summary>
		SystemFailure = 1 ,

		/// <summary>
		/// Result sending is lost
		/// </summary>
		Ignore = 2
		}
	}
