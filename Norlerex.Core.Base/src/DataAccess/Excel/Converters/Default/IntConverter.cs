/*
 * Formats ints in the target culture and parses through ToInteger. Empty input gives null there,
 * so Value throws InvalidOperationException.
 */
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Default;

public class IntConverter : BaseConverter<int>
{
    public override int ToTypeValue(string valueToConvert)
    {
        return valueToConvert.ToInteger().Value;
    }

    public override string ToTypedString(int valueToConvert, CultureInfo targetCulture)
    {
        return valueToConvert.ToString(targetCulture);
    }
}
