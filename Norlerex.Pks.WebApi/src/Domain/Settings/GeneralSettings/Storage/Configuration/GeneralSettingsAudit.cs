/*
 * Registers the audit profile for GeneralSetting: RegisterAudits passes IAuditCreation the
 * selectors for DeviceName and SystemLanguage, the two columns that GeneralSettingsServiceDb
 * updates.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Norlerex.Pks.Services.Hardware.Audit.Model;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;

#endregion

namespace Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Configuration
{
    public sealed class GeneralSettingsAudit : IAuditProfile
    {
        private readonly IAuditCreation _auditConfiguration;

        public GeneralSettingsAudit(IAuditCreation auditConfiguration)
        {
            _auditConfiguration = auditConfiguration;
        }

        public void RegisterAudits()
        {
            _auditConfiguration.CreateAudit<GeneralSetting>(GetAuditExpressions());
        }

        /// <summary>
        /// A property added to the saved setting is tracked only if a selector for it is added
        /// here.
        /// </summary>
        private static List<Expression<Func<GeneralSetting, object>>> GetAuditExpressions()
        {
            var auditExpressions = new List<Expression<Func<GeneralSetting, object>>>();
            auditExpressions.Add(g => g.DeviceName);
            auditExpressions.Add(g => g.SystemLanguage);
            return auditExpressions;
        }
    }
}
