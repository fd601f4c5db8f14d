/*
 * Wraps the default int converter for int?, mapping null or empty text to null and a missing value
 * to an empty string.
 */
using System;
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Nullable;

public class IntConverter : BaseConverter<int?>
{
    private readonly Default.IntConverter Converter = new Default.IntConverter();

    public override int? ToTypeValue(string valueToConvert)
    {
        if (string.IsNullOrEmpty(valueToConvert))
        {
            return null;
        }
        // Non-empty text that cannot be parsed still throws from ToInteger.
        return Converter.ToTypeValue(valueToConvert);
    }

    public override string ToTypedString(int? valueToConvert, CultureInfo targetCulture)
    {
        if (!valueToConvert.HasValue)
        {
            return string.Empty;
        }
        return Converter.ToTypedString(valueToConvert.Value, targetCulture);
    }
}
