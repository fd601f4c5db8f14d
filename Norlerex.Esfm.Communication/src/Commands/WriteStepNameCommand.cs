/*
 * Writes a step's name and group bytes as one word into a table that holds one word per step, and
 * reports byte 3 of the reply on success. Unlike the other write commands, this one assembles the
 * frame directly in the constructor. The frame is the WriteData header, the computed address, word
 * count 1 and byte count 2, then name and group.
 */
using System;
using System.Linq;
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

public class WriteStepNameCommand: IEsfmCommand
{
    public event EventHandler<SuccessEventArgs>? OnSuccess;
    public event EventHandler<ErrorEventArgs>? OnFailure;
    
    private readonly IConnection Connection;
    private readonly byte StepNumber;
    public byte[] Payload { get; }
    
    private const short StepBaseAddress = 0x0400;
    private const byte StepWordLength = 0x10;

    public WriteStepNameCommand(IConnection connection, byte stepNumber, byte name, byte group)
    {
        this.Connection = connection;
        this.StepNumber = stepNumber;
        
        // The table starts at 16 × 124 = 1984 (0x07C0), and the step number is added to it, so
        // step 5 writes at 0x07C5. Even step 255 gives 2239, which fits easily in a short.
        var address = (short) (StepWordLength * 124);
        address += stepNumber; 

        byte[] prefix =
        {
            ConnectionOptions.ControllerId, KnownFunctionCodes.WriteData, 
            address.HighByte(),
            address.LowByte(),
            0x00,
            0x01,
            2
        };
        var stepDataValues = new byte[]{
             name,
             group
        };
        Payload = prefix.Concat(stepDataValues).ToArray();
    }

    public void Execute()
    {
        Connection.PushMessage(this);
    }
    
    public void DoReceived(byte[] receivedBytes)
    {
        if (receivedBytes == null) throw new ArgumentNullException(nameof(receivedBytes));
        if (receivedBytes.Length < 4) throw new System.IO.InvalidDataException();

        // Byte 3 of the reply, whose presence was checked above, becomes the number reported to
        // OnSuccess.
        var number = receivedBytes[3];
        
        OnSuccess?.Invoke(this, new SuccessEventArgs(number));
    }
    public void DoError(ErrorCode errorCode, Exception exception)
    {
        OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult($"Error on writing step {StepNumber}", errorCode, exception)));
    }
}
