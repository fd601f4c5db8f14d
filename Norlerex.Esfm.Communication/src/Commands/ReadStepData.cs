/*
 * Requests the 16-word record of one step and converts it into a StepData tagged with that step
 * number. The constructor computes the address from the step number and fixes the payload. Execute
 * pushes it, and the connection calls DoReceived or DoError. An ArgumentException from
 * StepData.CreateFrom becomes OnFailure with no exception attached, and OnSuccess is then skipped.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

/// <summary>
/// Reads one step's 16-word record.
/// </summary>
public class ReadStepData : IEsfmCommand
{
    private readonly IConnection Connection;
    /// <summary>
    /// Kept after the payload is built so that DoReceived can pass it to StepData.CreateFrom.
    /// </summary>
    private readonly byte StepNumber;
    private const short StepBaseAddress = 0x0400;
    private const byte ReadWordsHigh = 0x00;
    private const byte ReadWordsLow = 0x10;

    public ReadStepData(IConnection connection, byte stepNumber)
    {
        Connection = connection;
        StepNumber = stepNumber;
        BuildPayload(stepNumber);
    }

    public event EventHandler<SuccessEventArgs> OnSuccess;
    public event EventHandler<ErrorEventArgs> OnFailure;

    private void BuildPayload(byte stepNumber)
    {
        // Each step takes 0x10 words from 0x0400, so step 3 reads from 0x0430.
        var address = (short)(StepBaseAddress + (stepNumber * 0x0010));
        // With the largest byte value, step 255, the address is 0x0400 + 0x0FF0 = 0x13F0, which
        // still fits in a short.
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

    /// <summary>
    /// No null or length check is done here; the reply goes straight to CreateFrom.
    /// </summary>
    public void DoReceived(byte[] receivedBytes)
    {
        var result = GetResultValueFromDataBytes(receivedBytes);
        if (result == null)
            return;

        OnSuccess?.Invoke(this, new SuccessEventArgs(result));
    }

    /// <summary>
    /// A parse failure raises OnFailure and returns null.
    /// </summary>
    private StepData GetResultValueFromDataBytes(IReadOnlyList<byte> dataBytes)
    {
        try
        {
            return StepData.CreateFrom(dataBytes, StepNumber);
        }
        catch (ArgumentException)
        {
            // Null is passed instead of the caught exception, so only the error code reaches
            // OnFailure.
            DoError(ErrorCode.InvalidReceiveLength, null);
            return null;
        }
    }
}
