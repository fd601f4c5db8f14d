/*
 * Link to all measurements plus the list; the parameterless constructor leaves the list null.
 */
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;
using System;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Measurements.Model
{
    public sealed class MeasurementItem
    {
        public MeasurementItem()
        {
        }

        public Uri AllMeasurements { get; set; }

        [ArrayDimensions(100)]
        public List<Measurement> Measurements { get; set; }

        /// <summary>
        /// Copies the given items into a new list and leaves AllMeasurements null; a null argument
        /// makes AddRange throw ArgumentNullException.
        /// </summary>
        public MeasurementItem(IEnumerable<Measurement> measurements)
        {
            Measurements = new List<Measurement>();
            Measurements.AddRange(measurements);
        }
    }
}
