/*
 * Registers the SecuritySettings properties to audit: RegisterAudits passes the selectors from
 * GetAuditExpressions to the injected IAuditCreation under the SecuritySettings type.
 */
using System;
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;

namespace Norlerex.Pks.WebApi.Domain.Settings.Security.Storage.Configuration
{
    public sealed class SecuritySettingsAudit : IAuditProfile
    {
        private readonly IAuditCreation AuditConfiguration;

        public SecuritySettingsAudit(IAuditCreation auditConfiguration)
        {
            AuditConfiguration = auditConfiguration;
        }

        public void RegisterAudits()
        {
            AuditConfiguration.CreateAudit<SecuritySettings>(GetAuditExpressions());
        }

        /// <summary>
        /// Only AllowHttpRequests and AllowNetworkRequestsFromWan are listed; HttpsCertificate and
        /// HttpsPassword, which MapProperties also copies, have no selector here.
        /// </summary>
        private static List<System.Linq.Expressions.Expression<Func<SecuritySettings, object>>> GetAuditExpressions()
        {
            var auditExpressions = new List<System.Linq.Expressions.Expression<Func<SecuritySettings, object>>>();

            auditExpressions.Add(g => g.AllowHttpRequests);
            auditExpressions.Add(g => g.AllowNetworkRequestsFromWan);

            return auditExpressions;
        }
    }
}
