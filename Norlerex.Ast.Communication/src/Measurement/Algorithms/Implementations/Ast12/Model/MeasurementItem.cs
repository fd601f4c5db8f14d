/*
 * Holds one item of the measurements JSON; Ast12Algorithm reads only Name and Url, using Url when
 * Name is null.
 */
using System;

namespace Norlerex.Ast.Communication.Measurement.Algorithms.Implementations.Ast12.Model
{
    public sealed class MeasurementItem
    {
        public string Name { get; set; }

        public DateTime DateTime { get; set; }

        public ScrewDrivingCycleState State { get; set; }

        public int Duration { get; set; }

        public string Url { get; set; }
    }
}
