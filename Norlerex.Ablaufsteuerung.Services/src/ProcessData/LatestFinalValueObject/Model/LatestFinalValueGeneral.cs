/*
 * General data of the latest final value: date, sequence number, state, duration, error code and
 * error text.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model
{
    public class LatestFinalValueGeneral
    {
        public DateTime Date { get; set; }

        public int SequenceNumber { get; set; }

        public LatestFinalValueResultState State { get; set; }

        public double Duration { get; set; }

        public int ErrorCode { get; set; }

        public string ErrorText { get; set; }

        /// <summary>
        /// ErrorText is left out; Date and Duration are formatted with the current culture.
        /// </summary>
        public override string ToString()
        {
            return $"Date: {Date}; SequenceNumber: {SequenceNumber}; State: {State}; Duration: {Duration};" + $" ErrorCode: {ErrorCode};";
        }
    }
}
