using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeActivation.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeActivation {
	/// <summary>
	/// Access to the deactivation service
	/// </summary>
	public interface IDeactivationService {
		/// <summary>
		/// Get location of file which contains the release key for a module
		/// </summary>
		/// <param name="moduleId">Id of the module</param>
		/// <returns></returns>
		Task<ReleaseKeyFile> GetReleaseKeyFileLocation ( string moduleId );
		}
	}
