using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Mqtt.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Mqtt {
	/// <summary>
	/// Access to the mqtt settings
	/// </summary>
	[ApiPath("/industry40/mqtt")]
	public interface IMqttSettingsService {
		/// <summary>
		/// Loads the current mqtt client settings
		/// </summary>
		/// <returns>The complete mqtt client configuration</returns>
		[ApiMethod(ApiMethod.Get)]
		Task<MqttSettings> GetMqttClientSettings ( );

		/// <summary>
		/// Save the complete mqtt configuration
		/// </summary>
		/// <param name="settings">The mqtt configuration to save</param>
		[ApiMethod(ApiMethod.Post)]
		Task SaveMqttSetting ( MqttSettings settings );

		/// <summary>
		/// Save a mqtt configuration
		/// </summary>
		/// <param name="settings">The mqtt configuration to save as json string</param>
		Task SaveMqttSetting ( string settings );
		}
	}
