using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Restart {
	/// <summary>
	/// Access to the restart functionality.
	/// </summary>
	public interface IRestartService {
		/// <summary>
		/// Reboots the system.
		/// </summary>
		/// <returns></returns>
		Task RestartAst();
		}
	}
