using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ToolTypePlateData.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ToolTypePlateData {
	/// <summary>
	/// Defines the access to the tool type plate data
	/// </summary>
	public interface IToolTypePlateDataService {
		/// <summary>
		/// Loads all the tool type plate data from the device
		/// </summary>
		/// <returns>The tool type plate data</returns>
		Task<Model.ToolTypePlateData> GetToolTypePlateData();
		}
	}
