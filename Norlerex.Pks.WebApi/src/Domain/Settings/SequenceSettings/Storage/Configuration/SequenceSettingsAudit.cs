/*
 * Registers the SequenceSetting properties whose changes are audited, passing the selectors from
 * GetAuditExpressions to the injected IAuditCreation when RegisterAudits is called.
 */
using System;
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;

namespace Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Configuration
{
    public sealed class SequenceSettingsAudit : IAuditProfile
    {
        private readonly IAuditCreation AuditConfiguration;

        public SequenceSettingsAudit(IAuditCreation auditConfiguration)
        {
            AuditConfiguration = auditConfiguration;
        }

        public void RegisterAudits()
        {
            AuditConfiguration.CreateAudit<SequenceSetting>(GetAuditExpressions());
        }

        /// <summary>
        /// Lists the same five fields that SequenceSettingsDb.MapProperties copies and the save
        /// statement writes, so each value a POST can change has a selector; a field added there
        /// needs a selector here too.
        /// </summary>
        private static List<System.Linq.Expressions.Expression<Func<SequenceSetting, object>>> GetAuditExpressions()
        {
            var auditExpressions = new List<System.Linq.Expressions.Expression<Func<SequenceSetting, object>>>();

            auditExpressions.Add(g => g.ActiveSequenceIdentifier);
            auditExpressions.Add(g => g.OperatingMode);
            auditExpressions.Add(g => g.IsOperatorAllowedToChangeTheActiveSequenceIdentifier);
            auditExpressions.Add(g => g.IsPartSensorPresent);
            auditExpressions.Add(g => g.IsBarCodeScannerActive);

            return auditExpressions;
        }
    }
}
