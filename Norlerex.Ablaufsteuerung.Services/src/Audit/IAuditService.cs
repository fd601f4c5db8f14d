using System.Collections.Generic;
using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Audit.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Audit {
	/// <summary>
	/// Service to get audit data for audit pages
	/// </summary>
	public interface IAuditService {
		/// <summary>
		/// Get security settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadSecuritySettingsAudit();

		/// <summary>
		/// Get date time settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadDateTimeSettingsAudit();

		/// <summary>
		/// Get user password audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadUserPasswordAudit();

		/// <summary>
		/// Get user settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadUserSettingsAudit();

		/// <summary>
		/// Get general settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadGeneralSettingsAudit();

		/// <summary>
		/// Get scanner settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadScannerSettingsAudit();

		/// <summary>
		/// Get user documentation settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadDocumentationSettingsAudit();

		/// <summary>
		/// Get screwdriving sequences settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadScrewdrivingSequencesAudit();

		/// <summary>
		/// Get screwdriving sequence audit
		/// </summary>
		/// <param name="sequenceId">Sequence Id</param>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadScrewdrivingSequenceAudit( int sequenceId );

		/// <summary>
		/// Get industry 4.0 settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadIndustry40Audit();

		/// <summary>
		/// Get fieldbus settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadFieldbusAudit();

		/// <summary>
		/// Get analog sensor settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadAnalogSensorSettingsAudit();

		/// <summary>
		/// Get offset gear settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadOffsetGearSettingsAudit();
		/// <summary>
		/// Get tool settings audit log
		/// </summary>
		/// <returns>List of change sets</returns>
		Task<IEnumerable<AuditChangeSet>> LoadToolSettingsAudit();
		}
	}
