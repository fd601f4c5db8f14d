/*
 * Converts between bool and text. It writes 1 or 0, and it reads the words ToBoolean accepts;
 * empty or unrecognised text gives null there, which makes Value throw InvalidOperationException.
 */
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Default;

public class BooleanConverter : BaseConverter<bool>
{
    public override string ToTypedString(bool valueToConvert, CultureInfo targetCulture)
    {
        return valueToConvert.ToLogicalString();
    }

    public override bool ToTypeValue(string valueToConvert)
    {
        return valueToConvert.ToBoolean().Value;
    }
}
