/*
 * Formats uints in the target culture and parses through ToUnsignedInteger. Empty input gives null
 * there, so Value throws InvalidOperationException.
 */
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Default;

public class UIntConverter : BaseConverter<uint>
{
    public override uint ToTypeValue(string valueToConvert)
    {
        return valueToConvert.ToUnsignedInteger().Value;
    }

    public override string ToTypedString(uint valueToConvert, CultureInfo targetCulture)
    {
        return valueToConvert.ToString(targetCulture);
    }
}
