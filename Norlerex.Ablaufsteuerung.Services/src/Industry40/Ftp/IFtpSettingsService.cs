using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Ftp.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Ftp {
	/// <summary>
	/// Access to the ftp settings
	/// </summary>
	[ApiPath ( "/industry40/ftp" )]
	public interface IFtpSettingsService {
		/// <summary>
		/// Loads the current ftp settings
		/// </summary>
		/// <returns>The ftp settings object</returns>
		[ApiMethod ( ApiMethod.Get )]
		Task<FtpModel> GetFtpSetting ( );

		/// <summary>
		/// Save the ftp configuration to the system
		/// </summary>
		/// <param name="setting">The new ftp settings</param>
		[ApiMethod ( ApiMethod.Post )]
		Task SaveFtpSetting ( FtpModel setting );

		/// <summary>
		/// Save the ftp configuration to the system
		/// </summary>
		/// <param name="setting">The new ftp settings</param>
		Task SaveFtpSetting ( string setting );
		}
	}
