namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ActivatableModules.Model {
	/// <summary>
	/// Determines the activation state of a module
	/// </summary>
	public enum ActivationState {
		/// <summary>
		/// Module is deactivated
		/// </summary>
		Deactivated = 0 ,

		/// <summary>
		/// Module is activated
		/// </summary>
		Activated = 1
		}
	}
