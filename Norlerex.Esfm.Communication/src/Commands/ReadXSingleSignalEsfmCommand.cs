/*
 * Reads the same 16 X points as ReadXSignalsEsfmCommand, but reports only one of them as a bool,
 * chosen by the InputXSignal passed to the constructor. Execute pushes the request, and DoReceived
 * validates the two-byte reply, picks the selected bit and raises OnSuccess with it. The sequences
 * use this command to confirm a single controller state.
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
    public class ReadXSingleSignalEsfmCommand : IEsfmCommand, IEsfmCommandFunctions, IEsfmCommandPayload
    {
        private readonly IConnection Connection;

        public event EventHandler<SuccessEventArgs> OnSuccess;

        public event EventHandler<ErrorEventArgs> OnFailure;

        /// <summary>
        /// Input decides which bit is returned. It has no effect on the request itself.
        /// </summary>
        private readonly InputXSignal Input;
        /// <summary>
        /// ReadStartNumberHigh and ReadPointsHigh are never assigned, so they stay 0. The request
        /// is therefore start 0x0040 with 0x0010 points.
        /// </summary>
        private readonly byte ReadStartNumberHigh;

        private readonly byte ReadStartNumberLow = 0x40;

        private readonly byte ReadPointsHigh;

        private readonly byte ReadPointsLow = 0x10;

        public ReadXSingleSignalEsfmCommand(IConnection connection, InputXSignal input)
        {
            Connection = connection;
            Input = input;
        }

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
            var xSignal = GetResultValueFromDataBytes(receivedBytes);

            OnSuccess?.Invoke(this, new SuccessEventArgs(xSignal));
        }

        public void DoError(Norlerex.Esfm.Communication.Commands.Model.ErrorCode errorCode, Exception exception)
        {
            OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult("Error on reading x single signals", errorCode, exception)));
        }

        private bool GetResultValueFromDataBytes(IReadOnlyList<byte> receivedBytes)
        {
            if (receivedBytes == null)
                throw new ArgumentNullException(nameof(receivedBytes));

            // The reply must be the count byte 0x02 followed by two data bytes. The first byte is
            // indexed before the length is checked.
            if (receivedBytes[0] != 0x02)
                throw new InvalidDataException($"Invalid data bytes length:{receivedBytes[0]} ");

            if (receivedBytes.Count != 3)
                throw new InvalidDataException($"Invalid data length:{receivedBytes.Count} ");

            var xToEvaluate1 = receivedBytes[1];
            var xToEvaluate2 = receivedBytes[2];

            // X40–X45 map to bits 0–5 of the first data byte, and X48–X4F map to bits 0–7 of the
            // second. For example, X4A selects bit 2 of the second data byte, the same bit that
            // ReadXSignalsEsfmCommand reports as SetOn.
            switch (Input)
            {
                case InputXSignal.X40:
                    return xToEvaluate1.GetBit(0);
                case InputXSignal.X41:
                    return xToEvaluate1.GetBit(1);
                case InputXSignal.X42:
                    return xToEvaluate1.GetBit(2);
                case InputXSignal.X43:
                    return xToEvaluate1.GetBit(3);
                case InputXSignal.X44:
                    return xToEvaluate1.GetBit(4);
                case InputXSignal.X45:
                    return xToEvaluate1.GetBit(5);
                case InputXSignal.X48:
                    return xToEvaluate2.GetBit(0);
                case InputXSignal.X49:
                    return xToEvaluate2.GetBit(1);
                case InputXSignal.X4A:
                    return xToEvaluate2.GetBit(2);
                case InputXSignal.X4B:
                    return xToEvaluate2.GetBit(3);
                case InputXSignal.X4C:
                    return xToEvaluate2.GetBit(4);
                case InputXSignal.X4D:
                    return xToEvaluate2.GetBit(5);
                case InputXSignal.X4E:
                    return xToEvaluate2.GetBit(6);
                case InputXSignal.X4F:
                    return xToEvaluate2.GetBit(7);
                default:
                    // Any Input value not listed above, such as an X46 or X47 if the enum defines
                    // them, throws here after the reply has already been received.
                    throw new InvalidOperationException();
            }
        }
    }
}
