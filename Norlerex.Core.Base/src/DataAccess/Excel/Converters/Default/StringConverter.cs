/*
 * Passes strings through unchanged in both directions and ignores the culture, so string
 * properties go through the same converter lookup as other types.
 */
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Default;

public class StringConverter : BaseConverter<string>
{
    public override string ToTypeValue(string valueToConvert)
    {
        return valueToConvert;
    }

    public override string ToTypedString(string valueToConvert, CultureInfo targetCulture)
    {
        return valueToConvert;
    }
}
