/*
 * Contract for reading audit logs: each of its five methods returns one log as AuditChangeSet
 * records and takes no filter argument.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Audit.Model;

namespace Norlerex.Smart.Services.Hardware.Audit;

public interface IAuditService
{
    Task<IEnumerable<AuditChangeSet>> LoadSecuritySettingsAudit();
    Task<IEnumerable<AuditChangeSet>> LoadUserSettingsAudit();
    Task<IEnumerable<AuditChangeSet>> LoadGeneralSettingsAudit();
    Task<IEnumerable<AuditChangeSet>> LoadProcedureSecurity();
    Task<IEnumerable<AuditChangeSet>> LoadProcedureSettings();
}
