/*
 * One measurement entry with name, timestamp and URL; RealtimeProcessData uses it for its curve
 * file.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Measurements.Model
{
    public sealed class Measurement
    {
        public string Name { get; set; }
        public DateTime DateTime { get; set; }
        public Uri Url { get; set; }
    }
}
