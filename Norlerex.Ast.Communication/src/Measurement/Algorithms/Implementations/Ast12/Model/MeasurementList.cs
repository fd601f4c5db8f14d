/*
 * Target of the measurements JSON deserialization. The constructor copies the given items into a
 * new list, and Measurements has no setter, so it is filled only through the constructor.
 */
using System;
using System.Collections.Generic;

namespace Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast12.Model
{
    public sealed class MeasurementList
    {
        public Uri AllMeasurements { get; set; }
        public List<MeasurementItem> Measurements { get; }

        public MeasurementList(IEnumerable<MeasurementItem> measurements)
        {
            Measurements = new List<MeasurementItem>();
            Measurements.AddRange(measurements);
        }
    }
}
