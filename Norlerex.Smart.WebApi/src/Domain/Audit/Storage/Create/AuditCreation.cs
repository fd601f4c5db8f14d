/*
 * Keeps a process-wide registry of the properties to audit, one entry per table name.
 * CreateAudit<T> turns lambdas such as x => x.Name into PropertyInfo objects. It appends them
 * under the type name after RemoveDbSuffix. The indexer and GetPropertyInfoForTable read the same
 * static dictionary back, so a type must be registered before it is looked up.
 */
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;

using Norlerex.Smart.WebApi.Infrastructure.Extensions;

namespace Norlerex.Smart.WebApi.Domain.Audit.Storage.Create;

public sealed class AuditCreation : IAuditCreation
{
    /// <summary>
    /// Static, so every instance shares one registry; keys are type names after RemoveDbSuffix.
    /// </summary>
    private static readonly ConcurrentDictionary<string, List<PropertyInfo>> Audits = new();

    /// <summary>
    /// Throws KeyNotFoundException if nothing was registered under key.
    /// </summary>
    public List<PropertyInfo> this[string key] => Audits[key];

    public void CreateAudit<T>(List<Expression<Func<T, object>>> memberExpressions)
    {
        var typeName = (typeof(T).Name).RemoveDbSuffix();
        var auditForType = EnsureAuditForType(typeName);

        // Fill with audited fields
        foreach (var memberExpression in memberExpressions)
        {
            // Appends without checking, so registering the same member twice lists it twice.
            auditForType.Add(GetPropertyFromExpression(memberExpression));
        }
    }

    private static List<PropertyInfo> EnsureAuditForType(string typeToAudit)
    {
        return Audits.GetOrAdd(typeToAudit, _ => new List<PropertyInfo>());
    }

    public List<PropertyInfo> GetPropertyInfoForTable<TTable>()
    {
        var typeName = (typeof(TTable).Name).RemoveDbSuffix();

        return Audits[typeName];
    }

    private static PropertyInfo GetPropertyFromExpression<T>(Expression<Func<T, object>> propertyLambda)
    {
        MemberExpression member;

        // A value-type member such as an int is boxed to object, which wraps the access in a
        // Convert node; the member then sits in its operand.
        if (propertyLambda.Body is UnaryExpression expression)
        {
            if (expression.Operand is MemberExpression memberExpression)
            {
                member = memberExpression;
            }
            else
            {
                throw new ArgumentException();
            }
        }
        else if (propertyLambda.Body is MemberExpression propertyLambdaBody)
        {
            member = propertyLambdaBody;
        }
        else
        {
            throw new ArgumentException(nameof(propertyLambda));
        }

        // Only properties are accepted here; a field member makes this cast throw.
        return (PropertyInfo)member.Member;
    }
}
