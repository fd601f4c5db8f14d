/*
 * Per-system detail of a realtime cycle: the system's name and its values per step.
 */
using System.Collections.Generic;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Realtime.Model
{
    public class RealtimeProcessDetail
    {
        public string NameOfMeasurmentSystem { get; set; }

        /// <summary>
        /// Starts empty, so StepValues is non-null unless it is replaced.
        /// </summary>
        [ArrayDimensions(4)]
        public List<RealtimeProcessValues> StepValues { get; set; } = new List<RealtimeProcessValues>();
    }
}
