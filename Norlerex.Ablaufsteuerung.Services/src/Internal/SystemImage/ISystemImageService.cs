using System.Collections.Generic;
using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.SystemImage.Model;

using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.SystemImage {
	/// <summary>
	/// Access to the system image functionality.
	/// </summary>
	[ApiPath("/systemimage/allimages")]
	public interface ISystemImageService {
		/// <summary>
		/// Generates a download link for the requested system image parts
		/// </summary>
		/// <param name="systemImagePartsRequested">The requested system image parts</param>
		/// <returns>The generated SystemImage file</returns>
		[ApiPath("/systemimage/download")]
		[ApiMethod(ApiMethod.Post)]
		Task<SystemImageFile> GenerateDownloadLink(SystemImagePartsRequested systemImagePartsRequested);

		/// <summary>
		/// Given the SystemImage files that are available
		/// </summary>
		/// <returns>The available SystemImage files</returns>
		[ApiMethod(ApiMethod.Get)]
		Task<IEnumerable<SystemImageFile>> GetAllAvailableBackupFiles();
		}
	}
