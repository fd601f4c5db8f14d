/*
 * Holds one realtime snapshot of a running sequence: its id, number, name, duration and timestamp,
 * plus system messages and per-measurement-system details. Each detail lists step values with
 * torque as a decimal and as display text, angle and step time.
 */
using System;
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;

namespace Norlerex.Pks.Services.Hardware.ProcessData.Realtime.Model
{
    public sealed class RealtimeProcessData
    {
        /// <summary>
        /// Messages and Details can only be set here; the lists passed in are kept as given,
        /// including null.
        /// </summary>
        public RealtimeProcessData(List<SystemMessage> systemMessages, List<RealtimeProcessDetail> details)
        {
            this.Messages = systemMessages;
            this.Details = details;
        }

        public int SequenceId { get; set; }
        public int SequenceNumber { get; set; }
        public string SequenceName { get; set; }
        public int DurationInMilliseconds { get; set; }
        public DateTime Timestamp { get; set; }

        public List<SystemMessage> Messages { get; }
        public List<RealtimeProcessDetail> Details { get; }
    }

    public sealed class RealtimeProcessDetail
    {
        public string NameOfMeasurmentSystem { get; set; }
        /// <summary>
        /// Starts empty so steps can be added without creating the list first.
        /// </summary>
        public List<RealtimeProcessValues> StepValues { get; } = new List<RealtimeProcessValues>();
    }

    public sealed class RealtimeProcessValues
    {
        public int StepNumber { get; set; }
        public decimal TorqueInBaseUnits { get; set; }
        public string TorqueHumanReadable { get; set; }
        public decimal Angle { get; set; }
        public decimal ProcessTimeInMillisecondsForStep { get; set; }
    }
}
