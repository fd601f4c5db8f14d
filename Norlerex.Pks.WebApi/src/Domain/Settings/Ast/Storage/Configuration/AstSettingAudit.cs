/*
 * Registers which AST setting properties the audit system tracks, so that changes to these four
 * fields can be recorded.
 */
using System;
using System.Collections.Generic;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage;
using Newtonsoft.Json;

namespace Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage.Configuration
{
    public sealed class AstSettingAudit : IAuditProfile
    {
        private readonly IAuditCreation AuditConfiguration;

        public AstSettingAudit(IAuditCreation auditConfiguration)
        {
            AuditConfiguration = auditConfiguration;
        }

        public void RegisterAudits()
        {
            // The expression list is built on each call and handed to the audit creation service
            // under the AstSetting type.
            AuditConfiguration.CreateAudit<AstSetting>(GetAuditExpressions());
        }

        /// <summary>
        /// Each expression selects one property: IsEnabled, RemoteAddress, DeviceType and
        /// StrategyOnConnectionFailure, the same fields that AstSettingDb.MapProperties copies and
        /// Save writes.
        /// </summary>
        private static List<System.Linq.Expressions.Expression<Func<AstSetting, object>>> GetAuditExpressions()
        {
            var auditExpressions = new List<System.Linq.Expressions.Expression<Func<AstSetting, object>>>();

            auditExpressions.Add(g => g.IsEnabled);
            auditExpressions.Add(g => g.RemoteAddress);
            auditExpressions.Add(g => g.DeviceType);
            auditExpressions.Add(g => g.StrategyOnConnectionFailure);

            return auditExpressions;
        }
    }
}
