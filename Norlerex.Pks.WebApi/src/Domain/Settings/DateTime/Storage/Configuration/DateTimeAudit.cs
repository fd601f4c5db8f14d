/*
 * Registers the audit profile for date-time changes: RegisterAudits gives IAuditCreation a single
 * selector, CurrentDateTime, which is the one tracked property of DateTimeSetting.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Norlerex.Pks.Services.Hardware.Audit.Model;
using Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;

#endregion

namespace Norlerex.Pks.WebApi.Domain.Settings.DateTime.Storage.Configuration
{
    public sealed class DateTimeAudit : IAuditProfile
    {
        private readonly IAuditCreation _auditConfiguration;

        public DateTimeAudit(IAuditCreation auditConfiguration)
        {
            _auditConfiguration = auditConfiguration;
        }

        public void RegisterAudits()
        {
            _auditConfiguration.CreateAudit<DateTimeSetting>(GetAuditExpressions());
        }

        /// <summary>
        /// DateTimeSetBy is not listed; the controller always reports it as Manual.
        /// </summary>
        private static List<Expression<Func<DateTimeSetting, object>>> GetAuditExpressions()
        {
            var auditExpressions = new List<Expression<Func<DateTimeSetting, object>>>();
            auditExpressions.Add(g => g.CurrentDateTime);
            return auditExpressions;
        }
    }
}
