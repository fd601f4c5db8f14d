using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Dashboard.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Dashboard {
	/// <summary>
	/// Access to dashboard.
	/// </summary>
	[ApiPath ( "/dashboard" )]
	public interface IDashboardService {
		/// <summary>
		/// Load the dashboard.
		/// </summary>
		/// <returns>The dashboard items.</returns>
		[ApiMethod ( ApiMethod.Get )]
		Task<DashboardContent> LoadDashboard ( );
		}
	}
