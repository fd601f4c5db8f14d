/*
 * Declares which NetworkSettingStatic properties are audited: the constructor keeps an
 * IAuditCreation, and RegisterAudits hands it the selector list built by GetAuditExpressions.
 * Nothing is registered until RegisterAudits is called.
 */
using System;
using System.Collections.Generic;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using System.Linq.Expressions;

namespace Norlerex.Pks.WebApi.Domain.Settings.Network
{
    public sealed class NetworkAudit : IAuditProfile
    {
        private readonly IAuditCreation AuditConfiguration;

        public NetworkAudit(IAuditCreation auditConfiguration)
        {
            AuditConfiguration = auditConfiguration;
        }

        public void RegisterAudits()
        {
            AuditConfiguration.CreateAudit<NetworkSettingStatic>(GetAuditExpressions());
        }

        /// <summary>
        /// Builds a new list on each call holding four property selectors, in the order IP address,
        /// subnet, DNS and gateway.
        /// </summary>
        private static List<Expression<Func<NetworkSettingStatic, object>>> GetAuditExpressions()
        {
            var auditExpressions = new List<Expression<Func<NetworkSettingStatic, object>>>();

            auditExpressions.Add(g => g.IpAddress);
            auditExpressions.Add(g => g.Subnet);
            auditExpressions.Add(g => g.Dns);
            auditExpressions.Add(g => g.Gateway);

            return auditExpressions;
        }
    }
}
