/*
 * Pairs the mode by which date and time are set with a current DateTime value.
 */
using System;

namespace Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings.Model
{
    public sealed class DateTimeSetting
    {
        public DateTimeMode DateTimeSetBy { get; set; }

        public DateTime CurrentDateTime { get; set; }
    }
}
