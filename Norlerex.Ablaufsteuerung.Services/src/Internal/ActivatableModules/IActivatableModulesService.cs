using System.Collections.Generic;
using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ActivatableModules.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ActivatableModules {
	/// <summary>
	/// Access to the activatable modules settings
	/// </summary>
	public interface IActivatableModulesService {
		/// <summary>
		/// Get all activatable modules.
		/// </summary>
		/// <returns>All activatable modules</returns>
		Task<List<ActivatableModule>> GetActivatableModules();

		/// <summary>
		/// Get a activatable module.
		/// </summary>
		/// <param name="moduleId">The module id</param>
		/// <returns>The requested activatable module</returns>
		Task<ActivatableModule> GetActivatableModule( string moduleId );

		/// <summary>
		/// Checks if the module is activated.
		/// </summary>
		/// <param name="moduleId">The module id</param>
		/// <returns>True if the module is activated</returns>
		Task<bool> IsActivated( string moduleId );
		}
	}
