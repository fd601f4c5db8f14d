/*
 * Declares twelve parameterless asynchronous loaders, each yielding a sequence of AuditChangeSet
 * records for one settings area. AuditService serves all of them through one shared GET helper,
 * and the methods differ only in which configured URI they read.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Audit.Model;

namespace Norlerex.Pks.Services.Hardware.Audit
{
    public interface IAuditService
    {
        Task<IEnumerable<AuditChangeSet>> LoadAstSettingsAudit();
        Task<IEnumerable<AuditChangeSet>> LoadSecuritySettingsAudit();
        Task<IEnumerable<AuditChangeSet>> LoadDateTimeSettingsAudit();
        Task<IEnumerable<AuditChangeSet>> LoadUserSettingsAudit();
        Task<IEnumerable<AuditChangeSet>> LoadGeneralSettingsAudit();
        Task<IEnumerable<AuditChangeSet>> LoadSequenceSettingsAudit();
        Task<IEnumerable<AuditChangeSet>> LoadMqttSettingsAudit();
        Task<IEnumerable<AuditChangeSet>> LoadNetworkAudits();
        Task<IEnumerable<AuditChangeSet>> LoadSequencesAudit();
        Task<IEnumerable<AuditChangeSet>> LoadBarCodeAudit();
        /// <summary>
        /// Unlike the others, this name has no Audit suffix, yet it still returns audit change
        /// sets.
        /// </summary>
        Task<IEnumerable<AuditChangeSet>> LoadAstSettings();
        Task<IEnumerable<AuditChangeSet>> LoadWebhookSettingsAudit();
    }
}
