/*
 * Requests the controller's status block and converts the reply into StateData for OnSuccess
 * subscribers. Execute pushes the payload from the constructor, and the connection then delivers
 * the reply to DoReceived or an error to DoError. DoReceived passes the reply on unchecked.
 * GetResultValueFromDataBytes rejects null and wrong lengths by throwing, and turns an
 * ArgumentException from StateData.CreateFrom into OnFailure.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

/// <summary>
/// Reads the status block: 7 words from 0x9000.
/// </summary>
public class ReadStatusDataEsfmCommand : IEsfmCommand
{
    /// <summary>
    /// The start address 0x9000 is held as two bytes, high then low.
    /// </summary>
    private const byte ReadStartNumberHigh = 0x90;
    private const byte ReadStartNumberLow = 0x00;

    private const byte ReadWordsHigh = 0x00;

    /// <summary>
    /// Seven words are 14 bytes; the length check further down expects 15 bytes in the reply.
    /// </summary>
    private const byte ReadWordsLow = 0x07;
    private readonly IConnection Connection;

    public ReadStatusDataEsfmCommand(IConnection connection)
    {
        Connection = connection;
        BuildPayload();
    }

    public event EventHandler<SuccessEventArgs> OnSuccess;
    public event EventHandler<ErrorEventArgs> OnFailure;

    public byte[] Payload { get; private set; }

    public void Execute()
    {
        Connection.PushMessage(this);
    }

    public void DoReceived(byte[] receivedBytes)
    {
        var result = GetResultValueFromDataBytes(receivedBytes);
        // Null here means DoError has already raised OnFailure.
        if (result == null)
        {
            return;
        }

        OnSuccess?.Invoke(this, new SuccessEventArgs(result));
    }

    public void DoError(ErrorCode errorCode, Exception exception)
    {
        OnFailure?.Invoke(this, new ErrorEventArgs(
            new ErrorResult("EchoBack Error", errorCode,
                exception)));
    }

    private StateData GetResultValueFromDataBytes(IReadOnlyList<byte> dataBytes)
    {
        if (dataBytes == null)
        {
            throw new ArgumentNullException(nameof(dataBytes));
        }

        // Only a reply of exactly 15 bytes is accepted; any other length throws instead of raising
        // OnFailure.
        if (dataBytes.Count != 15)
        {
            // The exception message carries only the parameter name, not the received count.
            throw new System.IO.InvalidDataException(nameof(dataBytes));
        }

        try
        {
            // Here the caught exception is handed on to DoError, so OnFailure subscribers can
            // inspect it.
            return StateData.CreateFrom(dataBytes);
        }
        catch (ArgumentException e)
        {
            // After reporting the error, null is returned and OnSuccess is not raised.
            DoError(ErrorCode.InvalidReceiveLength, e);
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
