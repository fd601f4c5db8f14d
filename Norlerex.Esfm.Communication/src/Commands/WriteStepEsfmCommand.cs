/*
 * Builds a frame that writes one step's 16-word block at an address derived from the step number,
 * and reports the reply or an error through events. The constructor computes the whole payload
 * once, so the step data is read only at construction. Execute hands the command to the
 * connection, and DoReceived and DoError turn the outcome into OnSuccess or OnFailure.
 */
using System;
using System.Linq;
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

public class WriteStepEsfmCommand: IEsfmCommand
{
    public event EventHandler<SuccessEventArgs>? OnSuccess;
    public event EventHandler<ErrorEventArgs>? OnFailure;
    
    private readonly IConnection Connection;
    private readonly byte StepNumber;
    public byte[] Payload { get; }
    
    private const short StepBaseAddress = 0x0400;
    /// <summary>
    /// StepWordLength is both the address stride between steps and the number of words written, so
    /// changing it moves every step's address as well as the frame size.
    /// </summary>
    private const byte StepWordLength = 0x10;

    public WriteStepEsfmCommand(IConnection connection, byte stepNumber, StepData stepData)
    {
        this.Connection = connection;
        this.StepNumber = stepNumber;
        
        // Each step takes 0x10 words starting at 0x0400. Step 3 starts at 0x0430, and step 255 at
        // 0x13F0, which still fits in a short.
        var address = (short) (StepBaseAddress + (StepWordLength * stepNumber));

        byte[] prefix =
        {
            ConnectionOptions.ControllerId, KnownFunctionCodes.WriteData, 
            address.HighByte(),
            address.LowByte(),
            0x00,
            StepWordLength,
            StepWordLength * 2
        };
        // The prefix declares 0x10 words and 0x20 bytes, so the step data must give exactly 32
        // bytes or the counts disagree with the body that is sent.
        var stepDataValues = stepData.ToPayloadByteArray();
        Payload = prefix.Concat(stepDataValues).ToArray();
    }

    public void Execute()
    {
        Connection.PushMessage(this);
    }

    /// <summary>
    /// The reply must have at least 4 bytes. Byte 3 is passed on as the success value.
    /// </summary>
    public void DoReceived(byte[] receivedBytes)
    {
        if (receivedBytes == null) throw new ArgumentNullException(nameof(receivedBytes));
        if (receivedBytes.Length < 4) throw new System.IO.InvalidDataException();

        var number = receivedBytes[3];

        OnSuccess?.Invoke(this, new SuccessEventArgs(number));
    }
    public void  DoError(ErrorCode errorCode, Exception exception)
    {
        OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult($"Error on writing step {StepNumber}", errorCode, exception)));
    }
}
