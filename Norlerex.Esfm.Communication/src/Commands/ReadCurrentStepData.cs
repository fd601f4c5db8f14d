/*
 * Requests the active step record and turns the reply into a StepData for OnSuccess subscribers.
 * Execute pushes the payload built in the constructor, and the connection answers through
 * DoReceived or DoError. When StepData.CreateFrom rejects the reply with an ArgumentException,
 * OnFailure is raised and OnSuccess is skipped.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

/// <summary>
/// Reads the currently active step data: 16 words from 0x9102.
/// </summary>
public class ReadCurrentStepData : IEsfmCommand
{
    /// <summary>
    /// The start address 0x9102 is kept as two separate bytes rather than a short, so no
    /// HighByte/LowByte split is needed.
    /// </summary>
    private const byte StartAddressHigh = 0x91;
    private const byte StartAddressLow = 0x02;
    private const byte ReadWordsHigh = 0x00;
    /// <summary>
    /// 0x10 is 16 words.
    /// </summary>
    private const byte ReadWordsLow = 0x10;
    private readonly IConnection Connection;

    public ReadCurrentStepData(IConnection connection)
    {
        Connection = connection;
        BuildPayload();
    }

    public event EventHandler<SuccessEventArgs> OnSuccess;
    public event EventHandler<ErrorEventArgs> OnFailure;

    private void BuildPayload()
    {
        Payload = new byte[]
        {
            ConnectionOptions.ControllerId, KnownFunctionCodes.ReadData, StartAddressHigh, StartAddressLow, ReadWordsHigh, ReadWordsLow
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
        if (receivedBytes == null)
        {
            throw new ArgumentNullException("receivedBytes");
        }

        var result = GetResultValueFromDataBytes(receivedBytes);
        // Null here means OnFailure has already been raised.
        if (result == null)
        {
            return;
        }

        OnSuccess?.Invoke(this, new SuccessEventArgs(result));
    }

    /// <summary>
    /// A parse ArgumentException is reported through DoError, and null is returned so that
    /// OnSuccess is not raised.
    /// </summary>
    private StepData GetResultValueFromDataBytes(IReadOnlyList<byte> dataBytes)
    {
        try
        {
            // No step number is passed here, unlike ReadStepData.
            return StepData.CreateFrom(dataBytes);
        }
        catch (ArgumentException)
        {
            // The caught exception is dropped and DoError receives null, so OnFailure subscribers
            // see only the error code.
            DoError(ErrorCode.InvalidReceiveLength, null);
            return null;
        }
    }
}
