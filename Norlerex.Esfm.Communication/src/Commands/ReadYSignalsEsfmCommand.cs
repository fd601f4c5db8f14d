/*
 * Reads 16 Y signal points starting at 0x0010 and decodes the two-byte reply into a YSignals
 * object of named flags. Execute pushes the request, and the connection calls DoReceived with the
 * reply or DoError on failure. These raise OnSuccess with the decoded object or OnFailure with a
 * fixed message.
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
    /// Y0-Y5 2bytes,
    /// </summary>
    public class ReadYSignalsEsfmCommand : IEsfmCommand, IEsfmCommandFunctions, IEsfmCommandPayload
    {
        private readonly IConnection Connection;

        public event EventHandler<SuccessEventArgs> OnSuccess;

        public event EventHandler<ErrorEventArgs> OnFailure;

        /// <summary>
        /// The high bytes are never assigned and stay 0, so the request is start 0x0010 with 0x0010
        /// points (16 points, two data bytes).
        /// </summary>
        private readonly byte ReadStartNumberHigh;

        private readonly byte ReadStartNumberLow = 0x10;

        private readonly byte ReadPointsHigh;

        private readonly byte ReadPointsLow = 0x10;
        public ReadYSignalsEsfmCommand(IConnection connection)
        {
            Connection = connection;
        }

        public void Execute()
        {
            Connection.PushMessage(this);
        }

        public void DoReceived(byte[] receivedBytes)
        {
            var ySignals = GetResultValueFromDataBytes(receivedBytes);

            OnSuccess?.Invoke(this, new SuccessEventArgs(ySignals));
        }

        public void DoError(ErrorCode errorCode, Exception exception)
        {
            OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult("Error on reading y signals", errorCode, exception)));
        }

        /// <summary>
        /// A new array is built on each access. The function code here is ReadYSignals, not the
        /// ReadXSignals code used by the X readers.
        /// </summary>
        public byte[] Payload => new byte[]
        {
            ConnectionOptions.ControllerId,
            KnownFunctionCodes.ReadYSignals,
            ReadStartNumberHigh,
            ReadStartNumberLow,
            ReadPointsHigh,
            ReadPointsLow
        };


        private static YSignals GetResultValueFromDataBytes(IReadOnlyList<byte> receivedBytes)
        {
            if (receivedBytes == null)
                throw new ArgumentNullException(nameof(receivedBytes));

            // A valid reply is exactly three bytes: the count 0x02 and two data bytes. An empty
            // reply fails in the indexer before the length check runs.
            if (receivedBytes[0] != 0x02)
                throw new InvalidDataException($"Invalid data bytes length:{receivedBytes[0]} ");

            if (receivedBytes.Count != 3)
                throw new InvalidDataException($"Invalid data length:{receivedBytes.Count} ");

            var ySignals = new YSignals();

            var ySignalToEvaluate = receivedBytes[1];
            var ySignalToEvaluate2 = receivedBytes[2];

            // Only bits 0–5 of the first data byte are decoded, into In0–In5.
            ySignals.In0 = ySignalToEvaluate.GetBit(0);
            ySignals.In1 = ySignalToEvaluate.GetBit(1);
            ySignals.In2 = ySignalToEvaluate.GetBit(2);
            ySignals.In3 = ySignalToEvaluate.GetBit(3);
            ySignals.In4 = ySignalToEvaluate.GetBit(4);
            ySignals.In5 = ySignalToEvaluate.GetBit(5);

            // Every bit of the second data byte is used, from Hold at bit 0 to InputInvalidFlag at
            // bit 7.
            ySignals.Hold = ySignalToEvaluate2.GetBit(0);
            ySignals.Svon = ySignalToEvaluate2.GetBit(1);
            ySignals.Drive = ySignalToEvaluate2.GetBit(2);
            ySignals.Reset = ySignalToEvaluate2.GetBit(3);
            ySignals.Setup = ySignalToEvaluate2.GetBit(4);
            ySignals.JogMinus = ySignalToEvaluate2.GetBit(5);
            ySignals.JogPlus = ySignalToEvaluate2.GetBit(6);
            ySignals.InputInvalidFlag = ySignalToEvaluate2.GetBit(7);

            return ySignals;
        }
    }
}
