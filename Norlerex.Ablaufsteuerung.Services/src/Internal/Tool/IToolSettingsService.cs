using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Tool.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Tool {
	/// <summary>
	/// Access to all tool settings service
	/// </summary>
	public interface IToolSettingsService {
		/// <summary>
		/// Sets all tool settings
		/// </summary>
		/// <param name="toolSettings"></param>
		Task SetToolSettings( ToolSetting toolSettings );
		}
	}
