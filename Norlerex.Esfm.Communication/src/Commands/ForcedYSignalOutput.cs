/*
 * Forces one Y output contact on or off and checks that the reply confirms the change. The payload
 * carries the controller id, the function code, a zero high byte and the StateChangeFlag as the
 * contact number, then 255 or 0 for the requested state and a zero low byte. DoReceived validates
 * the reply and raises OnSuccess with the resulting state; DoError raises OnFailure.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;

namespace Norlerex.Esfm.Communication.Commands;

public class ForcedYSignalOutput : IEsfmCommand
{
    private readonly IConnection Connection;
    private readonly bool ContactState;
    private const byte ContactStateLow = 0x00;
    private const byte ContactNumberHigh = 0x00;
    public StateChangeFlag StateChangeFlag { get; }

    public ForcedYSignalOutput(IConnection connection,
        StateChangeFlag stateChangeFlag,
        bool contactState)
    {
        StateChangeFlag = stateChangeFlag;
        Connection = connection;
        ContactState = contactState;
        // Example: a flag casting to 5 with contactState true gives {ControllerId, function code,
        // 0x00, 0x05, 0xFF, 0x00}.
        Payload = new byte[]
        {
            ConnectionOptions.ControllerId, KnownFunctionCodes.ForcedYSignalOutput,
            ContactNumberHigh, (byte)stateChangeFlag, (byte)(ContactState ? 255 : 0), ContactStateLow
        };
    }

    public event EventHandler<SuccessEventArgs> OnSuccess;
    public event EventHandler<ErrorEventArgs> OnFailure;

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

    public void DoError(ErrorCode errorCode, Exception exception)
    {
        OnFailure?.Invoke(this, new ErrorEventArgs(
            new ErrorResult("Error on forced y signal output", errorCode,
                exception)));
    }

    /// <summary>
    /// Any check that fails throws out of DoReceived, so OnSuccess is not raised; since byte 2 must
    /// equal the requested state byte, a returned value always equals ContactState.
    /// </summary>
    private bool GetResultValueFromDataBytes(byte[] receivedBytes)
    {
        if (receivedBytes == null)
        {
            throw new ArgumentNullException(nameof(receivedBytes));
        }

        // Three bytes is the least that makes indices 1 and 2 readable.
        if (receivedBytes.Length < 3)
        {
            throw new System.IO.InvalidDataException("Invalid data received");
        }

        // Byte 1 must echo the flag sent as the contact number.
        if (receivedBytes[1] != (byte)StateChangeFlag)
        {
            throw new System.IO.InvalidDataException($"Invalid return status change flag:{receivedBytes[1]} ");
        }

        if (receivedBytes[2] != (byte)(ContactState ? 255 : 0))
        {
            throw new System.IO.InvalidDataException(
                $"Current State was not set: returned State {receivedBytes[2]}. Forced state {ContactState}");
        }

        return receivedBytes[2] == 255;
    }
}
