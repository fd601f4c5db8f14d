/*
 * Flattens an exception tree into one text. It walks inner exceptions recursively and expands
 * aggregate exceptions into their children.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Norlerex.Core.Base.Utilitites.Extensions;

public static class ExceptionExtensions
{
    /// <summary>
    /// A null exception gives an empty string. An exception with one inner exception gives two
    /// blocks: first the outer exception's full ToString text, then the inner one's.
    /// </summary>
    public static string GetFlattedMessages(this Exception ex)
    {
        var stringBuilder = new StringBuilder();
        AppendException(ex, stringBuilder);
        return stringBuilder.ToString();
    }

    private static void AppendException(Exception ex, StringBuilder sb)
    {
        if (ex is null)
            return;

        // An aggregate adds no text of its own. Each of its inner exceptions is appended in order
        // and expanded recursively.
        if (ex is AggregateException aggregateException)
        {
            ExtractMessageFromAggregate(aggregateException, sb);
            return;
        }

        ExtractMessageFromSingle(ex, sb);
    }

    private static void ExtractMessageFromSingle(Exception ex, StringBuilder sb)
    {
        sb.AppendLine(ex.ToString());
        AppendException(ex.InnerException, sb);
    }

    private static void ExtractMessageFromAggregate(AggregateException exception, StringBuilder sb)
    {
        foreach (var innerException in exception.InnerExceptions) AppendException(innerException, sb);
    }

}
