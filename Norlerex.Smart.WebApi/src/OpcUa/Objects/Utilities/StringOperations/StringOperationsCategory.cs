/*
 * Wraps common string functions as a category under "Utilities", each a thin call onto
 * System.String. Comparisons, searches and replacements follow invariant-culture rules. The
 * ignoreCase flag picks between the case-sensitive and the case-insensitive invariant comparison.
 * ToLower and ToUpper are invariant as well, so results do not depend on the server's culture
 * settings.
 */
using System;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Utilities.StringOperations;

public class StringOperationsCategory : IOpcCategory
{
    public string Identifier => "StringOperations";
    public string ParentIdentifier => "Utilities";
    public string NameLanguageIdentifier => "StringOperations";
    public int SortPriority => 1;
    public string OptionalBadgeIconIdentifier => null;
    public string[] AdditionalSearchTokens => Array.Empty<string>();

    public int Compare(string strA, string strB, bool ignoreCase)
    {
        // Returns a negative number, zero or a positive number as strA sorts before, equal to or
        // after strB; string.Compare treats null as less than any string.
        if (!ignoreCase)
            return string.Compare(strA, strB, StringComparison.InvariantCulture);
        return string.Compare(strA, strB, StringComparison.InvariantCultureIgnoreCase);
    }

    public string Concat(string strA, string strB)
    {
        // The + operator treats null as empty, so Concat(null, "a") yields "a".
        return strA + strB;
    }

    public bool Contains(string containString, string value, bool ignoreCase)
    {
        if (!ignoreCase)
            return containString.Contains(value, StringComparison.InvariantCulture);
        return containString.Contains(value, StringComparison.InvariantCultureIgnoreCase);
    }

    public bool EndsWith(string containString, string value, bool ignoreCase)
    {
        if (!ignoreCase)
            return containString.EndsWith(value, StringComparison.InvariantCulture);
        return containString.EndsWith(value, StringComparison.InvariantCultureIgnoreCase);
    }

    public bool Equals(string strA, string strB, bool ignoreCase)
    {
        if (!ignoreCase)
            return string.Equals(strA, strB, StringComparison.InvariantCulture);
        return string.Equals(strA, strB, StringComparison.InvariantCultureIgnoreCase);
    }

    public string Insert(string stringToInsertIn, string value, int startIndex)
    {
        // startIndex may range from 0 to the string's length inclusive; inserting "X" into "abc"
        // at index 3 gives "abcX".
        return stringToInsertIn.Insert(startIndex, value);
    }

    public string Replace(string stringToReplaceIn, string oldString, string newString, bool ignoreCase)
    {
        if (!ignoreCase)
            return stringToReplaceIn.Replace(oldString, newString, StringComparison.InvariantCulture);
        return stringToReplaceIn.Replace(oldString, newString, StringComparison.InvariantCultureIgnoreCase);
    }

    public string[] Split(string stringToSplit, string seperator)
    {
        // StringSplitOptions.None keeps empty entries, so splitting "a,,b" on "," gives three
        // parts with an empty middle one.
        return stringToSplit.Split(seperator, StringSplitOptions.None);
    }

    public bool StartsWith(string containString, string value, bool ignoreCase)
    {
        if (!ignoreCase)
            return containString.StartsWith(value, StringComparison.InvariantCulture);
        return containString.StartsWith(value, StringComparison.InvariantCultureIgnoreCase);
    }

    public string Substring(string containString, int startIndex)
    {
        // The range operator returns the tail from startIndex; a startIndex equal to the length
        // gives an empty string, and one beyond it throws.
        return containString[startIndex..];
    }

    public string SubstringWithLength(string containString, int startIndex, int length)
    {
        return containString.Substring(startIndex, length);
    }

    public string Trim(string stringToTrim)
    {
        return stringToTrim.Trim();
    }

    public string ToLower(string stringToLower)
    {
        return stringToLower.ToLowerInvariant();
    }

    public string ToUpper(string stringToUpper)
    {
        return stringToUpper.ToUpperInvariant();
    }

    public int IndexOf(string stringToSearchIn, string value)
    {
        // The search is always case-sensitive and returns -1 when value is not found.
        return stringToSearchIn.IndexOf(value, StringComparison.InvariantCulture);
    }
}
