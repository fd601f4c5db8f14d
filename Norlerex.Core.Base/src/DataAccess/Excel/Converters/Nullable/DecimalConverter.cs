/*
 * Wraps the default decimal converter for decimal?, mapping null or empty text to null and a
 * missing value to an empty string.
 */
using System;
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Nullable;

public class DecimalConverter : BaseConverter<decimal?>
{
    private readonly Default.DecimalConverter Converter = new Default.DecimalConverter();

    public override decimal? ToTypeValue(string valueToConvert)
    {
        if (string.IsNullOrEmpty(valueToConvert))
        {
            return null;
        }
        // Non-empty text that fails every parse attempt in ToDecimal still throws FormatException.
        return Converter.ToTypeValue(valueToConvert);
    }

    public override string ToTypedString(decimal? valueToConvert, CultureInfo targetCulture)
    {
        if (!valueToConvert.HasValue)
        {
            return string.Empty;
        }
        return Converter.ToTypedString(valueToConvert.Value, targetCulture);
    }
}
