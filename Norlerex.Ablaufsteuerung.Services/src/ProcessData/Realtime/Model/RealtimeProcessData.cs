/*
 * Snapshot of one screwdriving cycle as delivered in a realtime payload: sequence identity,
 * duration, timestamp, state, messages, per-system details, curve file and part data.
 * RealTimeProcessDataService produces it by deserializing the payload content.
 */
using System;
using System.Collections.Generic;
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Measurements.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.Realtime.Model
{
    public class RealtimeProcessData
    {

        /// <summary>
        /// Starts both lists empty, so code reading Messages or Details needs no null check when an
        /// instance is built this way.
        /// </summary>
        public RealtimeProcessData()
        {
            Messages = new List<SystemMessage>();
            Details = new List<RealtimeProcessDetail>();
        }

        /// <summary>
        /// Stores the given lists as they are, without copying; null arguments leave the properties
        /// null.
        /// </summary>
        public RealtimeProcessData(List<SystemMessage> systemMessages, List<RealtimeProcessDetail> details)
        {
            Messages = systemMessages;
            Details = details;
        }

        public int SequenceId { get; set; }

        public int SequenceNumber { get; set; }

        public string SequenceName { get; set; }

        public int DurationInMilliseconds { get; set; }

        public DateTime Timestamp { get; set; }

        public ScrewDrivingCycleState State { get; set; }

        [ArrayDimensions(5)]
        public List<SystemMessage> Messages { get; set; }

        [ArrayDimensions(3)]
        public List<RealtimeProcessDetail> Details { get; set; }

        public Measurement CurveFile { get; set; }

        public string PartRemark { get; set; }

        public string PartBarcode { get; set; }
    }
}
