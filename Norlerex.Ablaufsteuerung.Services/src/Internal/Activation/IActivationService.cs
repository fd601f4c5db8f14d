using System.IO;
using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Activation.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Activation {
	/// <summary>
	/// Access to the activation service
	/// </summary>
	public interface IActivationService {
		/// <summary>
		/// Updates module license
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		Task UploadAsync ( MemoryStream stream );

		/// <summary>
		/// Generate request key for a module
		/// </summary>
		/// <param name="moduleId">Id of the module</param>
		/// <returns></returns>
		Task<ActivationRequest> GetRequestKey( string moduleId );
		}
	}
