/*
 * Pairs a DateTimeMode with a DateTime, gotten and posted together as one object by the date-time
 * settings service.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DateTimeSettings.Model
{
    public sealed class DateTimeSetting
    {
        public DateTimeMode DateTimeSetBy
        {
            get;
            set;
        }

        public DateTime CurrentDateTime
        {
            get;
            set;
        }
    }
}
