/*
 * Declares how audited members are registered as lambda expressions and read back as properties.
 */
using System.Linq.Expressions;
using System.Reflection;

namespace Norlerex.Smart.WebApi.Domain.Audit.Storage.Create;

public interface IAuditCreation
{
    void CreateAudit<T>(List<Expression<Func<T, object>>> memberExpressions);
    List<PropertyInfo> GetPropertyInfoForTable<TTable>();
}
