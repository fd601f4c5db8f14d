/*
 * Sends an echo request carrying a 16-bit test value and reports the value that comes back. The
 * six-byte payload holds the controller id, the echo function code, two zero bytes, then the test
 * value split by HighByte and LowByte. DoReceived turns reply bytes 2 and 3 into a short and
 * raises OnSuccess with it; DoError wraps the code and exception for OnFailure.
 */
using System.Collections.Generic;
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

public class EchoBack : IEsfmCommand
{
    private const byte ConstDataToSend = 0x00;
    private readonly IConnection Connection;

    public EchoBack(IConnection connection, short testDataToSend)
    {
        Connection = connection;
        Payload = new byte[]
        {
            ConnectionOptions.ControllerId,
            KnownFunctionCodes.EchoBack,
            ConstDataToSend,
            ConstDataToSend,
            testDataToSend.HighByte(),
            testDataToSend.LowByte()
        };
    }

    public event EventHandler<SuccessEventArgs> OnSuccess;
    public event EventHandler<ErrorEventArgs> OnFailure;

    public void Execute()
    {
        Connection.PushMessage(this);
    }

    public void DoReceived(byte[] receivedBytes)
    {
        var result = GetResultValueFromDataBytes(receivedBytes);
        OnSuccess?.Invoke(this, new SuccessEventArgs(result));
    }


    public void DoError(ErrorCode errorCode, Exception exception)
    {
        OnFailure?.Invoke(this, new ErrorEventArgs(
            new ErrorResult("EchoBack Error", errorCode,
                exception)));
    }

    private static short GetResultValueFromDataBytes(IReadOnlyList<byte> dataBytes)
    {
        // A reply shorter than four bytes throws here, out of DoReceived, and OnSuccess is not
        // raised.
        var echoedBytes = new[] { dataBytes[2], dataBytes[3] };

        // The short is rebuilt from bytes 2 and 3 in that order, the same order in which the test
        // value was packed into the payload.
        return echoedBytes.GetShort();
    }

    public byte[] Payload { get; }
}
