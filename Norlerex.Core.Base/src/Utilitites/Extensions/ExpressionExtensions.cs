/*
 * Works with lambda expression trees, either reading the member name a lambda selects or joining
 * boolean predicates into one.
 */
using System;
using System.Linq.Expressions;

namespace Norlerex.Core.Base.Utilitites.Extensions;

public static class ExpressionExtensions
{
    /// <summary>
    /// The body must be a plain member access such as x =&gt; x.Name. Any other body, including a
    /// boxing conversion, throws InvalidCastException.
    /// </summary>
    public static string RetrieveMemberName<TModel, TProperty>(this Expression<Func<TModel, TProperty>> expression)
    {
        var memberExpression = (MemberExpression)expression.Body;
        return memberExpression.Member.Name;
    }

    /// <summary>
    /// These are neutral starting points for chaining: start from True and add terms with And, or
    /// start from False and add terms with Or.
    /// </summary>
    public static Expression<Func<T, bool>> True<T>() { return f => true; }
    public static Expression<Func<T, bool>> False<T>() { return f => false; }

    public static Expression<Func<T, bool>> Or<T>
        (this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
    {
        // Invoking expr2 with expr1's parameters lets both bodies share one parameter list, so the
        // result is a single-argument lambda. OrElse skips expr2 when expr1 is true.
        var invokedExpr = Expression.Invoke(expr2, expr1.Parameters);
        return Expression.Lambda<Func<T, bool>>
              (Expression.OrElse(expr1.Body, invokedExpr), expr1.Parameters);
    }

    public static Expression<Func<T, bool>> And<T>
        (this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
    {
        // Works the same way as Or, but uses AndAlso, which skips expr2 when expr1 is false.
        var invokedExpr = Expression.Invoke(expr2, expr1.Parameters);
        return Expression.Lambda<Func<T, bool>>
              (Expression.AndAlso(expr1.Body, invokedExpr), expr1.Parameters);
    }
}
