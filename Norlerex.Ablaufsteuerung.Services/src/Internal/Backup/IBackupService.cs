using System.Collections.Generic;
using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup {
	/// <summary>
	/// Access to the backup functionality.
	/// </summary>
	public interface IBackupService {
		/// <summary>
		/// Given the backup files that are available
		/// </summary>
		/// <returns>The available backup files</returns>
		[ApiPath ( "/backup/backups" )]
		[ApiMethod ( ApiMethod.Get )]
		Task<IEnumerable<Internal.Backup.Model.BackupFile>> GetAllAvailableBackupFiles ( );

		/// <summary>
		/// Requests a backup to be generated
		/// </summary>
		/// <returns>The generated backup reference</returns>
		[ApiPath ( "/backup/download" )]
		[ApiMethod ( ApiMethod.Post )]
		Task<Internal.Backup.Model.BackupFile> GenerateBackupFile ( );

		/// <summary>
		/// Tell the device to restore a backup
		/// </summary>
		/// <param name="restoreRequest">The request to restore</param>
		/// <returns></returns>
		[ApiPath ( "/backup/download" )]
		[ApiMethod ( ApiMethod.Post )]
		Task RestoreBackup ( RestorePartsRequested restoreRequest );
		}
	}
