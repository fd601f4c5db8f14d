/*
 * Writes a 32-bit position as two words (four bytes) to address 0x9104. It follows the same layout
 * as the origin offset write: seven header bytes followed by the HighWord bytes and then the
 * LowWord bytes, eleven bytes in all. DoReceived ignores the reply and raises OnSuccess with 1,
 * while DoError raises OnFailure.
 */
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;
using System;
using System.Linq;

namespace Norlerex.Esfm.Communication.Commands
{
    public class WritePositionToSpecifiedDataCommand : IEsfmCommand, IEsfmCommandFunctions, IEsfmCommandPayload
    {
        private readonly IConnection Connection;

        public event EventHandler<SuccessEventArgs> OnSuccess;

        public event EventHandler<ErrorEventArgs> OnFailure;

        private readonly byte StartAddressHigh;

        private readonly byte StartAddressLow;

        private readonly byte WrittenWordHigh;

        private readonly byte WrittenWordLow;

        private readonly byte NumberOfBytesToWrite;

        private readonly uint Position;
        /// <summary>
        /// The constructor sets all fields before calling BuildPayLoad, and Payload is not rebuilt
        /// afterwards.
        /// </summary>
        public WritePositionToSpecifiedDataCommand(IConnection connection, long position)
        {
            Connection = connection;
            StartAddressHigh = 0x91;

            StartAddressLow = 0x04;

            WrittenWordHigh = 0x00;

            WrittenWordLow = 0x02;

            NumberOfBytesToWrite = 0x04;

            // In an unchecked context, the cast truncates to the low 32 bits. For example, a
            // position of -100 becomes 0xFFFFFF9C.
            Position = (uint)position;
            BuildPayLoad();
        }
        public void Execute()
        {
            Connection.PushMessage(this);
        }

        public void DoReceived(byte[] receivedBytes)
        {
            // The reply bytes are not examined before success is reported.
            OnSuccess?.Invoke(this, new SuccessEventArgs(1));
        }

        public void DoError(Norlerex.Esfm.Communication.Commands.Model.ErrorCode errorCode, Exception exception)
        {
            OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult("Error on writing position data", errorCode, exception)));
        }

        public byte[] Payload { get; private set; }

        private void BuildPayLoad()
        {
            // The header declares 2 words and 4 bytes, which matches the four position bytes
            // appended below.
            var partOne = new byte[]
            {
                ConnectionOptions.ControllerId,
                KnownFunctionCodes.WriteData,
                StartAddressHigh,
                StartAddressLow,
                WrittenWordHigh,
                WrittenWordLow,
                NumberOfBytesToWrite,
            };

            // The bytes are ordered HighWord()[0], HighWord()[1], LowWord()[0], LowWord()[1].
            var position = new byte[]
            {
                Position.HighWord()[0],
                Position.HighWord()[1],
                Position.LowWord()[0],
                Position.LowWord()[1],
            };
            Payload = partOne.Concat(position).ToArray();
        }
    }
}
