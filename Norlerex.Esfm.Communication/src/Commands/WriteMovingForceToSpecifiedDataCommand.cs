/*
 * Writes a 16-bit moving force to address 0x910B as one word. The constructor stores the value and
 * builds a nine-byte payload: seven header bytes followed by the force's two bytes. DoReceived
 * does not inspect the reply and raises OnSuccess with 1, while DoError raises OnFailure.
 */
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;
using System;
using System.Linq;

namespace Norlerex.Esfm.Communication.Commands
{
    public class WriteMovingForceToSpecifiedDataCommand : IEsfmCommand, IEsfmCommandFunctions, IEsfmCommandPayload
    {
        private readonly IConnection Connection;

        public event EventHandler<SuccessEventArgs> OnSuccess;

        public event EventHandler<ErrorEventArgs> OnFailure;

        private readonly byte StartAddressHigh;

        private readonly byte StartAddressLow;

        private readonly byte WrittenWordHigh;

        private readonly byte WrittenWordLow;

        private readonly byte NumberOfBytesToWrite;

        private readonly short MovingForce;
        /// <summary>
        /// The constructor sets every field before calling BuildPayLoad, because the payload is
        /// built from them.
        /// </summary>
        public WriteMovingForceToSpecifiedDataCommand(IConnection connection, short movingForce)
        {
            Connection = connection;

            StartAddressHigh = 0x91;

            StartAddressLow = 0x0B;

            WrittenWordHigh = 0x00;

            WrittenWordLow = 0x01;

            NumberOfBytesToWrite = 0x02;

            MovingForce = movingForce;

            BuildPayLoad();
        }
        public void Execute()
        {
            Connection.PushMessage(this);
        }

        public void DoReceived(byte[] receivedBytes)
        {
            // The reply bytes are ignored, and any reply counts as success.
            OnSuccess?.Invoke(this, new SuccessEventArgs(1));
        }

        public void DoError(Norlerex.Esfm.Communication.Commands.Model.ErrorCode errorCode, Exception exception)
        {
            OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult("Error on writing moving force", errorCode, exception)));
        }

        public byte[] Payload { get; private set; }

        /// <summary>
        /// The header declares 1 word and 2 bytes, which matches the two force bytes appended after
        /// it.
        /// </summary>
        private void BuildPayLoad()
        {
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

            // The HighByte result is placed before the LowByte result.
            var movingForce = new byte[]
            {
                MovingForce.HighByte(),
                MovingForce.LowByte(),
            };
            Payload = partOne.Concat(movingForce).ToArray();
        }
    }
}
