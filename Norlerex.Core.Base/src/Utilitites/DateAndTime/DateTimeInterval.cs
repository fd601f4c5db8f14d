/*
 * A mutable pair of start and end DateTime values; ToString joins the two, formatted in the
 * current culture, with " - ".
 */
using System;

namespace Norlerex.Core.Base.Utilitites.DateAndTime;

public class DateTimeInterval
{
    public DateTimeInterval()
    {
    }

    public DateTimeInterval(DateTime start, DateTime end)
    {
        Start = start;
        End = end;
    }

    public DateTime Start { get; set; }
    public DateTime End { get; set; }

    public override string ToString() => $"{Start} - {End}";
}
