/*
 * Wraps the default uint converter for uint?, mapping null or empty text to null and a missing
 * value to an empty string.
 */
using System;
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Nullable;

public class UIntConverter : BaseConverter<uint?>
{
    private readonly Default.UIntConverter Converter = new Default.UIntConverter();

    public override uint? ToTypeValue(string valueToConvert)
    {
        if (string.IsNullOrEmpty(valueToConvert))
        {
            return null;
        }
        // Non-empty text that is negative or out of range still throws OverflowException from
        // ToUnsignedInteger.
        return Converter.ToTypeValue(valueToConvert);
    }

    public override string ToTypedString(uint? valueToConvert, CultureInfo targetCulture)
    {
        if (!valueToConvert.HasValue)
        {
            return string.Empty;
        }
        return Converter.ToTypedString(valueToConvert.Value, targetCulture);
    }
}
