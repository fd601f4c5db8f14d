/*
 * Registers AllowHttpRequests and AllowNetworkRequestsFromWan as the audited SecuritySettings
 * properties by handing their selectors to IAuditCreation when RegisterAudits runs.
 * HttpsCertificate and HttpsPassword are mapped and saved but are not in this list.
 */
using System.Linq.Expressions;
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings.Model;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create;

namespace Norlerex.Smart.WebApi.Domain.Settings.Security.Storage.Configuration;

public sealed class SecuritySettingsAudit : IAuditProfile
{
   private readonly IAuditCreation AuditConfiguration;

   public SecuritySettingsAudit(IAuditCreation auditConfiguration)
   {
      AuditConfiguration = auditConfiguration;
   }

   public void RegisterAudits()
   {
      AuditConfiguration.CreateAudit(GetAuditExpressions());
   }

   private static List<Expression<Func<SecuritySettings, object>>> GetAuditExpressions()
   {
      return new List<Expression<Func<SecuritySettings, object>>>
      {
         g => g.AllowHttpRequests,
         g => g.AllowNetworkRequestsFromWan
      };
   }
}
