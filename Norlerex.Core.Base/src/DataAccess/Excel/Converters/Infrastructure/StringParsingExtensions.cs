/*
 * Parses cell text into dates, booleans and numbers, trying German formats first and other
 * cultures as a fallback. Every parser returns null for null or empty text, and ToLogicalString
 * writes a bool back as 1 or 0.
 */
using System;
using System.Globalization;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

public static class StringParsingExtensions
{
    /// <summary>
    /// Shared German culture used by ToInteger, ToUnsignedInteger and ToDecimal.
    /// </summary>
    private static readonly CultureInfo CultureInfo = new CultureInfo("de-DE");

    public static DateTime? ToDateTime(this string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }
        try
        {
            // The separator picks the culture: dotted text is read day-first as German, slashed
            // text month-first as US, and anything else uses the current culture.
            if (value.Contains("."))
            {
                return DateTime.Parse(value, new CultureInfo("de-DE"));
            }
            if (value.Contains("/"))
            {
                return DateTime.Parse(value, new CultureInfo("en-US"));
            }
            return DateTime.Parse(value);
        }
        catch (FormatException)
        {
            // On a format error the other culture is tried: US when the current culture's language
            // is German, German otherwise. A failure there propagates.
            if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.IsTheSameIgnoreCase("DE"))
            {
                return DateTime.Parse(value, new CultureInfo("en-US"));
            }
            else
            {
                return DateTime.Parse(value, new CultureInfo("de-DE"));
            }
        }
    }

    public static bool? ToBoolean(this string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }
        // Whitespace is trimmed first, and text matching none of the listed words returns null
        // rather than false.
        string interestedString = value.Trim();
        if (interestedString.IsTheSameIgnoreCase("1")
            || interestedString.IsTheSameIgnoreCase("Yes")
            || interestedString.IsTheSameIgnoreCase("Ja")
            || interestedString.IsTheSameIgnoreCase("true"))
        {
            return true;
        }
        if (interestedString.IsTheSameIgnoreCase("0")
            || interestedString.IsTheSameIgnoreCase("No")
            || interestedString.IsTheSameIgnoreCase("Nein")
            || interestedString.IsTheSameIgnoreCase("false"))
        {
            return false;
        }
        return null;
    }

    public static int? ToInteger(this string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }
        // German parsing comes first and a FormatException falls back to the invariant culture. An
        // OverflowException is not caught.
        try
        {
            return int.Parse(value, CultureInfo);
        }
        catch (FormatException)
        {
            return int.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    public static uint? ToUnsignedInteger(this string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }
        // Uses the same German-then-invariant fallback; negative or too-large values throw
        // OverflowException, which is not caught.
        try
        {
            return uint.Parse(value, CultureInfo);
        }
        catch (FormatException)
        {
            return uint.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    public static decimal? ToDecimal(this string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }
        try
        {
            // A comma means German notation, so 1.234,5 gives 1234.5. Otherwise a dot means US
            // notation, and text with neither uses the current culture.
            if (value.Contains(","))
            {
                return decimal.Parse(value, CultureInfo);
            }
            if (value.Contains("."))
            {
                return decimal.Parse(value, new CultureInfo("en-US"));
            }
            return decimal.Parse(value);
        }
        catch (FormatException)
        {
            // A format error from any branch gets one last attempt in the invariant culture.
            return decimal.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Transforms to 1 or 0
    /// </summary>
    public static string ToLogicalString(this bool value)
    {
        if (value)
        {
            return "1";
        }

        return "0";
    }

}
