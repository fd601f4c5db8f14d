namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ActivatableModules.Model {
	/// <summary>
	/// The activatable module category
	/// </summary>
	public enum ActivatableModuleCategory {
		/// <summary>
		/// Activatable modules
		/// </summary>
		Activatable = 0 ,

		/// <summary>
		/// Updates
		/// </summary>
		Update = 1 ,

		/// <summary>
		/// Fieldbus modules
		/// </summary>
		Fieldbus = 2 ,

		/// <summary>
		/// Industry 4.0 modules
		/// </summary>
		Industry40 = 3 ,

		/// <summary>
		/// ScrewingProcess modules
		/// </summary>
		ScrewingProcess = 4 ,

		/// <summary>
		/// Optional Software
		/// </summary>
		OptionalSoftware = 5
		}
	}
