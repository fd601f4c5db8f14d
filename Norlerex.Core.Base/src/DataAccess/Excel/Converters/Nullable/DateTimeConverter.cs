/*
 * Wraps the default DateTime converter for DateTime?: null or empty text parses to null, and a
 * missing value formats as an empty string.
 */
using System;
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Nullable;

public class DateTimeConverter : BaseConverter<DateTime?>
{
    private readonly Default.DateTimeConverter Converter = new Default.DateTimeConverter();

    public override DateTime? ToTypeValue(string? valueToConvert)
    {
        if (string.IsNullOrEmpty(valueToConvert))
        {
            return null;
        }
        return Converter.ToTypeValue(valueToConvert);
    }

    public override string ToTypedString(DateTime? valueToConvert, CultureInfo targetCulture)
    {
        if (!valueToConvert.HasValue)
        {
            return string.Empty;
        }
        // The culture is passed on, but the default converter formats with the current culture
        // regardless.
        return Converter.ToTypedString(valueToConvert.Value, targetCulture);
    }
}
