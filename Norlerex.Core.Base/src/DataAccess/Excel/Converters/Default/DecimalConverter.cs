/*
 * Formats decimals in the target culture and parses text through ToDecimal. Empty input gives null
 * there, so Value throws InvalidOperationException.
 */
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Default;

public class DecimalConverter : BaseConverter<decimal>
{
    public override decimal ToTypeValue(string valueToConvert)
    {
        return valueToConvert.ToDecimal().Value;
    }

    public override string ToTypedString(decimal valueToConvert, CultureInfo targetCulture)
    {
        return valueToConvert.ToString(targetCulture);
    }
}
