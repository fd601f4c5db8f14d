using System;
using System.Globalization;
using Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Default;

public class DateTimeConverter : BaseConverter<DateTime>
{
    /// <summary>
    /// targetCulture is ignored; the date uses the current culture's short date format, followed
    /// by the time of day when it has one.
    /// </summary>
    public override string ToTypedString(DateTime valueToConvert, CultureInfo targetCulture)
    {
        return valueToConvert.TimeOfDay == TimeSpan.Zero ? valueToConvert.ToShortDateString() : valueToConvert.ToString(CultureInfo.CurrentCulture);
    }

    public override DateTime ToTypeValue(string valueToConvert)
    {
        // Empty input makes ToDateTime return null, and .Value then throws
        // InvalidOperationException.
        return valueToConvert.ToDateTime().Value;
    }
}
