/*
 * Sets the movement mode alone by writing one word at address 0x9102, the same word where
 * WriteTeachingCommand puts its moving mode. The frame reuses the seven-byte WriteData header of
 * the other write commands, with word count 1 and byte count 2. It then appends the mode value as
 * its high byte followed by its low byte. Execute only pushes the prebuilt frame to the
 * connection, and DoReceived and DoError raise the matching event.
 */
using System;
using System.Linq;
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

public class WriteSpecifiedDirectionCommand: IEsfmCommand
{
    public event EventHandler<SuccessEventArgs>? OnSuccess;
    public event EventHandler<ErrorEventArgs>? OnFailure;
    
    private readonly IConnection Connection;
    
    private readonly byte StartAddressHigh;
    private readonly byte StartAddressLow;
    private readonly byte WrittenWordHigh;
    private readonly byte WrittenWordLow;
    private readonly byte NumberOfBytesToWrite;
    private readonly MovementMode MovementMode;

    public WriteSpecifiedDirectionCommand(IConnection connection, MovementMode movementMode)
    {
        Connection = connection;
        StartAddressHigh = 0x91;
        StartAddressLow = 0x02;
        WrittenWordHigh = 0x00;
        WrittenWordLow = 0x01;
        NumberOfBytesToWrite = 0x02;
        MovementMode = movementMode;
        BuildPayLoad();
    }
    
    public byte[] Payload { get; private set; }
    
    public void Execute()
    {
        Connection.PushMessage(this);
    }

    
    public void DoReceived(byte[] receivedBytes)
    {
        OnSuccess?.Invoke(this, new SuccessEventArgs(1));
    }

    public void DoError(ErrorCode errorCode, Exception exception)
    {
        OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult($"Error on writing movement mode", errorCode, exception)) );
    }

    private void BuildPayLoad()
    {
        byte[] prefix = {
            ConnectionOptions.ControllerId, KnownFunctionCodes.WriteData, 
            StartAddressHigh,
            StartAddressLow,
            WrittenWordHigh,
            WrittenWordLow,
            NumberOfBytesToWrite
        };
        // Absolute maps to 1 and every other mode maps to 2. WriteTeachingCommand tests for
        // Relative instead, so a mode that is neither would be encoded differently by the two
        // commands.
        var modeByteValue = (short) (MovementMode == MovementMode.Absolute ? 0x01 : 0x02);
        byte[] suffix = 
        {
            modeByteValue.HighByte(),
            modeByteValue.LowByte()
        };
        Payload = prefix.Concat(suffix).ToArray();
    }
}
