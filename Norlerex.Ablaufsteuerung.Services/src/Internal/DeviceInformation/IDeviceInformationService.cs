using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeviceInformation.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.DeviceInformation {
	/// <summary>
	/// Access to the device information, as well as the current software version.
	/// </summary>
	public interface IDeviceInformationService {
		/// <summary>
		/// Load the device information
		/// </summary>
		/// <returns>The device information</returns>
		Task<DeviceInfo> GetDeviceInformation ( );

		/// <summary>
		/// Get the current software version
		/// </summary>
		/// <returns>Current software version</returns>
		Task<string> GetCurrentSoftwareVersion ( );
		}
	}
