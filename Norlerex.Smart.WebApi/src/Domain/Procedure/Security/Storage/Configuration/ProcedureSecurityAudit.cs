/*
 * Registers audit tracking for ProcedureSecurityDb. RegisterAudits passes a list of
 * property-selector expressions to IAuditCreation, and each expression in that list names one
 * property to audit.
 */
using System.Linq.Expressions;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create;

namespace Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage.Configuration;

public sealed class ProcedureSecurityAudit : IAuditProfile
{
    private readonly IAuditCreation AuditConfiguration;

    public ProcedureSecurityAudit(IAuditCreation auditConfiguration)
    {
        AuditConfiguration = auditConfiguration;
    }

    public void RegisterAudits()
    {
        AuditConfiguration.CreateAudit(GetAuditExpressions());
    }

    private static List<Expression<Func<ProcedureSecurityDb, object>>> GetAuditExpressions()
    {
        return new List<Expression<Func<ProcedureSecurityDb, object>>>
        {
        };
    }
}
