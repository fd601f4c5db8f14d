/*
 * Registers User with IAuditCreation, listing UserName, UserGroup and IsUserActive as the audited
 * properties; nothing is registered until RegisterAudits is called.
 */
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create;

namespace Norlerex.Smart.WebApi.Domain.Settings.Users.Storage.Configuration
{
  public sealed class UserAudit(IAuditCreation auditConfiguration) : IAuditProfile
  {

    private readonly IAuditCreation AuditConfiguration = auditConfiguration;

    public void RegisterAudits()
    {
      AuditConfiguration.CreateAudit<global::Norlerex.Smart.Services.Hardware.Settings.Users.Model.User>(GetAuditExpressions());
    }

    private static List<System.Linq.Expressions.Expression<Func<global::Norlerex.Smart.Services.Hardware.Settings.Users.Model.User, object>>> GetAuditExpressions()
    {
      // UserId is not in this list, so changes to it are not part of this profile.
      return [
       u => u.UserName,
       u => u.UserGroup,
       u => u.IsUserActive
      ];
    }
  }
}
