/*
 * Wraps the default bool converter for bool?, so blank cells round-trip: null or empty text parses
 * to null, and a null value formats as an empty string.
 */
using System;
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Nullable;

public class BooleanConverter : BaseConverter<bool?>
{
    private readonly Default.BooleanConverter Converter = new Default.BooleanConverter();

    public override bool? ToTypeValue(string? valueToConvert)
    {
        if (string.IsNullOrEmpty(valueToConvert))
        {
            return null;
        }
        // Non-empty text that matches no known word still throws InvalidOperationException in the
        // default converter.
        return Converter.ToTypeValue(valueToConvert);
    }

    public override string ToTypedString(bool? valueToConvert, CultureInfo targetCulture)
    {
        if (!valueToConvert.HasValue)
        {
            return string.Empty;
        }
        return Converter.ToTypedString(valueToConvert.Value, targetCulture);
    }
}
