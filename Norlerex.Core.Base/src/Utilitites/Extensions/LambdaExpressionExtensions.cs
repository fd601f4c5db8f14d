/*
 * Reads and writes a property named by a lambda, such as x => x.Count, through reflection.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Norlerex.Core.Base.Utilitites.Extensions;

public static class LambdaExpressionExtensions
{
    /// <summary>
    /// The body must name a property directly. A field, a method call or a wrapped conversion
    /// leaves a null reference here, and the call throws NullReferenceException.
    /// </summary>
    public static void SetPropertyValue<T, TValue>(this T target, Expression<Func<T, TValue>> memberLamda, TValue value)
    {
        var memberSelectorExpression = memberLamda.Body as MemberExpression;
        var property = memberSelectorExpression.Member as PropertyInfo;

        property.SetValue(target, value, null);
    }

    public static TValue GetPropertyValue<T, TValue>(this T target, Expression<Func<T, TValue>> memberLamda)
    {
        var memberSelectorExpression = memberLamda.Body as MemberExpression;
        var property = memberSelectorExpression.Member as PropertyInfo;
        var value = property.GetValue(target);
        return (TValue)value;
    }
}
