/*
 * Requests a single word from the step names area for one step and raises OnSuccess with that word
 * as a 16-bit value. The constructor computes the address and fixes the payload; Execute pushes
 * it, and the connection calls DoReceived or DoError. DoReceived does no null or length check. A
 * reply shorter than three bytes therefore throws out of DoReceived instead of raising OnFailure.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

/// <summary>
/// Reads one word of a step's name.
/// </summary>
public class ReadStepName : IEsfmCommand
{
    private readonly IConnection Connection;
    private const short StepBaseAddress = 0x0400;
    private const byte ReadWordsHigh = 0x00;
    private const byte ReadWordsLow = 0x01;
    /// <summary>
    /// Used twice in the address formula below, once as a multiplier and once subtracted.
    /// </summary>
    private const byte StepWordLength = 0x10;

    public ReadStepName(IConnection connection, byte stepNumber)
    {
        Connection = connection;
        BuildPayload(stepNumber);
    }

    public event EventHandler<SuccessEventArgs> OnSuccess;
    public event EventHandler<ErrorEventArgs> OnFailure;

    private void BuildPayload(byte stepNumber)
    {
        const int offsetName = 0x3D;
        // The names area begins at 0x0400 + 0x3D × 0x10 − 0x10 = 0x07C0, with one word per step;
        // step 5 reads from 0x07C5.
        short address = StepBaseAddress + offsetName * StepWordLength - StepWordLength;
        // Step 255 gives 0x07C0 + 0xFF = 0x08BF; compound assignment on a short converts the
        // result back implicitly, so no cast is needed.
        address += stepNumber;
        Payload = new byte[]
        {
            ConnectionOptions.ControllerId,
            KnownFunctionCodes.ReadData,
            address.HighByte(),
            address.LowByte(),
            ReadWordsHigh,
            ReadWordsLow
        };
    }

    public void Execute()
    {
        Connection.PushMessage(this);
    }

    public byte[] Payload { get; private set; }

    public void DoError(ErrorCode errorCode, Exception exception)
    {
        OnFailure?.Invoke(this, new ErrorEventArgs(
            new ErrorResult("EchoBack Error", errorCode,
                exception)));
    }

    public void DoReceived(byte[] receivedBytes)
    {
        var result = GetResultValueFromDataBytes(receivedBytes);

        // OnSuccess is raised for every reply that parses; apart from exceptions, this command has
        // no failure path.
        OnSuccess?.Invoke(this, new SuccessEventArgs(result));
    }

    /// <summary>
    /// Returns bytes 1 and 2 of the reply as a 16-bit value.
    /// </summary>
    private static short GetResultValueFromDataBytes(byte[] dataBytes)
    {
        var resultBytes = new byte[2];
        resultBytes[0] = dataBytes[1];
        resultBytes[1] = dataBytes[2];

        return resultBytes.GetShort();
    }
}
