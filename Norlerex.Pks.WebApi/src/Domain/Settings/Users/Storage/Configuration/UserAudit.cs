/*
 * Registers which User properties are audited by handing the audit creation service a list of
 * property selectors. RegisterAudits must be called before changes to those properties can be
 * audited. The selectors are built again on each call.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create;

namespace Norlerex.Pks.WebApi.Domain.Settings.Users.Storage.Configuration
{
    public sealed class UserAudit : IAuditProfile
    {

        private readonly IAuditCreation AuditConfiguration;

        public UserAudit(IAuditCreation auditConfiguration)
        {
            AuditConfiguration = auditConfiguration;
        }

        public void RegisterAudits()
        {
            AuditConfiguration.CreateAudit<User>(GetAuditExpressions());
        }

        /// <summary>
        /// Exactly three properties are tracked: UserName, UserGroup and IsUserActive. UserId,
        /// ApiToken and the stored keyphrase are not in the list, so changes to them produce no
        /// audit entry from this profile.
        /// </summary>
        private static List<Expression<System.Func<User, object>>> GetAuditExpressions()
        {
            var expressions = new List<Expression<System.Func<User, object>>>();
            expressions.Add(g => g.UserName);
            expressions.Add(g => g.UserGroup);
            expressions.Add(g => g.IsUserActive);
            return expressions;
        }
    }
}
