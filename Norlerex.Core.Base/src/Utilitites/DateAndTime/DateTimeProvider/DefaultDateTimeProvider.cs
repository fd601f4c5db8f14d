/*
 * Supplies the current local time from DateTime.Now through IDateTimeProvider.
 */
using System;

namespace Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;

public class DefaultDateTimeProvider : IDateTimeProvider
{
    public DateTime CurrentDateTime
    {
        get { return DateTime.Now; }
    }
}
