/*
 * Declares audit configuration: CreateAudit receives property-selector expressions for a type, and
 * GetPropertyInfoForTable returns the properties AuditingService turns into audit rows.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace Norlerex.Pks.WebApi.Domain.Audit.Storage.Create
{
    public interface IAuditCreation
    {
        void CreateAudit<T>(
            List<Expression<System.Func<T,object>>> memberExpressions);

        List<PropertyInfo> GetPropertyInfoForTable<TTable>();
    }
}
