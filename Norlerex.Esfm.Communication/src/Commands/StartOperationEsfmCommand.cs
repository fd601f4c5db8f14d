/*
 * Sends a single write that starts the operation: one word, 0x0100, written to address 0x9100. The
 * nine-byte payload is built once in the constructor. DoReceived checks that the four-byte reply
 * reports one word written and raises OnSuccess with 1, while DoError raises OnFailure.
 */
using Norlerex.Esfm.Communication.Infrastructure;
using System;
using System.Collections.Generic;
using System.IO;
using ErrorEventArgs = Norlerex.Esfm.Communication.Infrastructure.ErrorEventArgs;

namespace Norlerex.Esfm.Communication.Commands
{
    public class StartOperationEsfmCommand : IEsfmCommand, IEsfmCommandFunctions, IEsfmCommandPayload
    {
        private readonly IConnection Connection;

        public event EventHandler<SuccessEventArgs> OnSuccess;

        public event EventHandler<ErrorEventArgs> OnFailure;

        /// <summary>
        /// StartAddressLow, WordsWrittenHigh and DataLow are never assigned and stay 0. So the
        /// address is 0x9100, the word count is 1, and the data word is 0x0100.
        /// </summary>
        private readonly byte StartAddressHigh = 0x91;

        private readonly byte StartAddressLow;

        private readonly byte WordsWrittenHigh;

        private readonly byte WordsWrittenLow = 0x01;

        private readonly byte NumberOfData = 0x02;

        private readonly byte DataHigh = 0x01;

        private readonly byte DataLow;

        public StartOperationEsfmCommand(IConnection connection)
        {
            Connection = connection;
            // Field initializers run before the constructor body, so every field already holds its
            // value when this array is built.
            Payload = new byte[]
            {
                ConnectionOptions.ControllerId,
                KnownFunctionCodes.WriteData,
                StartAddressHigh,
                StartAddressLow,
                WordsWrittenHigh,
                WordsWrittenLow,
                NumberOfData,
                DataHigh,
                DataLow
            };
        }

        public byte[] Payload { get; }

        public void Execute()
        {
            Connection.PushMessage(this);
        }

        public void DoReceived(byte[] receivedBytes)
        {
            var result = GetResultValueFromDataBytes(receivedBytes);
            OnSuccess?.Invoke(this, new SuccessEventArgs(result));
        }

        public void DoError(Norlerex.Esfm.Communication.Commands.Model.ErrorCode errorCode, Exception exception)
        {
            OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult("Error starting Operation", errorCode, exception)));
        }

        private static int GetResultValueFromDataBytes(IReadOnlyList<byte> receivedBytes)
        {
            if (receivedBytes == null)
                throw new ArgumentNullException(nameof(receivedBytes));

            // The reply must be exactly four bytes, and its last byte must equal 1, the number of
            // words written. The method therefore returns 1 on every reply it accepts.
            if (receivedBytes.Count != 4)
                throw new InvalidDataException($"Invalid data length:{receivedBytes.Count} ");

            if (receivedBytes[3] != 0x01)
                throw new InvalidDataException($"Invalid data bytes written: {receivedBytes[3]} should be 1");

            return receivedBytes[3];
        }
    }
}
