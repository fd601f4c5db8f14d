/*
 * Reads the unit name from the controller. The constructor builds a fixed six-byte read request,
 * and Execute hands the command to the connection. The connection then calls back into DoReceived
 * with the reply, which is decoded into a string and raised through OnSuccess, or into DoError,
 * which raises OnFailure.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using System;
using System.Linq;
using System.Text;

namespace Norlerex.Esfm.Communication.Commands
{
    public class ReadUnitNameCommand : IEsfmCommand, IEsfmCommandFunctions, IEsfmCommandPayload
    {
        private readonly IConnection Connection;

        public event EventHandler<SuccessEventArgs> OnSuccess;

        public event EventHandler<ErrorEventArgs> OnFailure;

        /// <summary>
        /// The request reads 8 words starting at number 0x000E. ReadWordsLow also fixes the reply
        /// size that GetResultValueFromDataBytes expects.
        /// </summary>
        private const byte ReadStartNumberHigh = 0x00;

        private const byte ReadStartNumberLow = 0x0E;

        private const byte ReadWordsHigh = 0x00;

        private const byte ReadWordsLow = 0x08;

        public ReadUnitNameCommand(IConnection connection)
        {
            Connection = connection;
            // Payload is built once here and is not rebuilt afterwards.
            BuildPayload();
        }

        public byte[] Payload { get; private set; }

        public void Execute()
        {
            Connection.PushMessage(this);
        }

        public void DoReceived(byte[] receivedBytes)
        {
            var unitName = GetResultValueFromDataBytes(receivedBytes);
            OnSuccess?.Invoke(this, new SuccessEventArgs(unitName));
        }

        public void DoError(ErrorCode errorCode, Exception exception)
        {
            // The error message is the exception's message when an exception is given, otherwise
            // the error code's name.
            OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult(exception?.Message ?? errorCode.ToString(), errorCode, exception)));
        }

        private string GetResultValueFromDataBytes(byte[] dataBytes)
        {
            if (dataBytes == null)
                throw new ArgumentNullException(nameof(dataBytes));

            // Eight words are 16 data bytes, and the reply has one leading byte-count byte before
            // them. So the reply must be exactly 17 bytes long and its first byte must be 16.
            if (dataBytes.Length != 2 * ReadWordsLow + 1)
                throw new System.IO.InvalidDataException(nameof(dataBytes));

            if (dataBytes[0] != 2 * ReadWordsLow)
                throw new System.IO.InvalidDataException(nameof(dataBytes));

            try
            {
                // Zero bytes are removed wherever they occur, not only at the end, and the rest is
                // decoded with the runtime's default encoding. If decoding throws an
                // ArgumentException, OnFailure is raised and null is returned to DoReceived.
                var data = dataBytes
                    .Skip(1)
                    .Where(x => x != 0)
                    .ToArray();

                return Encoding.Default.GetString(data);
            }
            catch (ArgumentException ex)
            {
                DoError(ErrorCode.InvalidReceiveLength, ex);
                return null;
            }
        }

        private void BuildPayload()
        {
            Payload = new byte[]
           {
                ConnectionOptions.ControllerId,
                KnownFunctionCodes.ReadData,
                ReadStartNumberHigh,
                ReadStartNumberLow,
                ReadWordsHigh,
                ReadWordsLow
           };
        }
    }
}
