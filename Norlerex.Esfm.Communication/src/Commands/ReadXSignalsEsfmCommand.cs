/*
 * Reads 16 X signal points starting at 0x0040 and decodes the two-byte reply into an XSignals
 * object. The caller calls Execute to push the request. The connection then calls DoReceived,
 * which validates the reply, maps individual bits to named flags and raises OnSuccess, or DoError,
 * which raises OnFailure with a fixed message.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using ErrorEventArgs = Norlerex.Esfm.Communication.Infrastructure.ErrorEventArgs;

namespace Norlerex.Esfm.Communication.Commands
{
    /// <summary>
    /// X40-X45, X48-X4F -> 2Byes, Values
    /// read the current state 
    /// </summary>
    public class ReadXSignalsEsfmCommand : IEsfmCommand, IEsfmCommandFunctions, IEsfmCommandPayload
    {
        private readonly IConnection Connection;

        public event EventHandler<SuccessEventArgs> OnSuccess;

        public event EventHandler<ErrorEventArgs> OnFailure;

        /// <summary>
        /// The read starts at 0x0040 and covers 0x10 points, which is 16 points and therefore two
        /// data bytes in the reply.
        /// </summary>
        private readonly byte ReadStartNumberHigh = 0x00;

        private readonly byte ReadStartNumberLow = 0x40;

        private const byte ReadPointsHigh = 0x00;

        private readonly byte ReadPointsLow = 0x10;

        public ReadXSignalsEsfmCommand(IConnection connection)
        {
            Connection = connection;
        }

        /// <summary>
        /// The expression-bodied property builds a new array on each access.
        /// </summary>
        public byte[] Payload => new byte[]
        {
            ConnectionOptions.ControllerId,
            KnownFunctionCodes.ReadXSignals,
            ReadStartNumberHigh,
            ReadStartNumberLow,
            ReadPointsHigh,
            ReadPointsLow
        };

        public void Execute()
        {
            Connection.PushMessage(this);
        }

        public void DoReceived(byte[] receivedBytes)
        {
            var xSignals = GetResultValueFromDataBytes(receivedBytes);
            OnSuccess?.Invoke(this, new SuccessEventArgs(xSignals));
        }

        public void DoError(ErrorCode errorCode, Exception exception)
        {
            OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult("Error on reading x signals", errorCode, exception)));
        }

        private static XSignals GetResultValueFromDataBytes(IReadOnlyList<byte> receivedBytes)
        {
            if (receivedBytes == null)
                throw new ArgumentNullException(nameof(receivedBytes));

            // The byte-count check runs before the length check. A reply of zero length therefore
            // fails in the indexer rather than with InvalidDataException.
            if (receivedBytes[0] != 0x02)
                throw new InvalidDataException($"Invalid data bytes length:{receivedBytes[0]} ");

            // A valid reply is the count byte 0x02 followed by exactly two data bytes.
            if (receivedBytes.Count != 3)
                throw new InvalidDataException($"Invalid data length:{receivedBytes.Count} ");

            var xSignals = new XSignals();

            var xSignalToEvaluate = receivedBytes[1];
            var xSignalToEvaluate2 = receivedBytes[2];
            // Bits 0–5 of the first data byte become Out0–Out5, and bits 6 and 7 are not read. All
            // eight bits of the second data byte are used, in order from Busy (bit 0) to Alarm
            // (bit 7).
            xSignals.Out0 = xSignalToEvaluate.GetBit(0);
            xSignals.Out1 = xSignalToEvaluate.GetBit(1);
            xSignals.Out2 = xSignalToEvaluate.GetBit(2);
            xSignals.Out3 = xSignalToEvaluate.GetBit(3);
            xSignals.Out4 = xSignalToEvaluate.GetBit(4);
            xSignals.Out5 = xSignalToEvaluate.GetBit(5);
            xSignals.Busy = xSignalToEvaluate2.GetBit(0);
            xSignals.ServoReady = xSignalToEvaluate2.GetBit(1);
            xSignals.SetOn = xSignalToEvaluate2.GetBit(2);
            xSignals.InPosition = xSignalToEvaluate2.GetBit(3);
            xSignals.Area1 = xSignalToEvaluate2.GetBit(4);
            xSignals.Area2 = xSignalToEvaluate2.GetBit(5);
            xSignals.EmergencyStop = xSignalToEvaluate2.GetBit(6);
            xSignals.Alarm = xSignalToEvaluate2.GetBit(7);

            return xSignals;
        }
    }
}
