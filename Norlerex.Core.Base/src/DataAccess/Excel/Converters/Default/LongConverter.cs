/*
 * Formats longs in the target culture but parses with Convert.ToInt64 in the invariant culture. A
 * null string therefore yields 0 rather than an exception.
 */
using System;
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Default;

public class LongConverter : BaseConverter<long>
{
    public override long ToTypeValue(string valueToConvert)
    {
        return Convert.ToInt64(valueToConvert, CultureInfo.InvariantCulture);
    }

    public override string ToTypedString(long valueToConvert, CultureInfo targetCulture)
    {
        return valueToConvert.ToString(targetCulture);
    }
}
