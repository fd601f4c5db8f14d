/*
 * Plain data for one manual: a description, its URL and a culture string.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Manuals.Model
{
    public sealed class Manual
    {
        public string Description { get; set; }

        public Uri Url { get; set; }

        public string Culture { get; set; }
    }
}
