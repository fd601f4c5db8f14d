/*
 * Sets the speed alone by writing one word at 0x9103. That is the word after the mode at 0x9102,
 * and the position where WriteTeachingCommand puts speed inside its 16-word block. The frame is
 * the shared seven-byte WriteData header with word count 1 and byte count 2, followed by the
 * speed's high byte and then its low byte. Execute only pushes the prebuilt frame to the
 * connection.
 */
using System;
using System.Linq;
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

public class WriteSpeedToSpecifiedDataCommand: IEsfmCommand
{
    public event EventHandler<SuccessEventArgs>? OnSuccess;
    public event EventHandler<ErrorEventArgs>? OnFailure;

    private readonly IConnection Connection;
    
    private readonly byte StartAddressHigh;
    private readonly byte StartAddressLow;
    private readonly byte WrittenWordHigh;
    private readonly byte WrittenWordLow;
    private readonly byte NumberOfBytesToWrite;
    private readonly short Speed;

    public WriteSpeedToSpecifiedDataCommand(IConnection connection, short speed)
    {
        Connection = connection;
        StartAddressHigh = 0x91;
        StartAddressLow = 0x03;
        WrittenWordHigh = 0x00;
        WrittenWordLow = 0x01;
        NumberOfBytesToWrite = 0x02;
        // The signed 16-bit speed is sent as its two bytes unchanged, and no range check is made
        // here.
        Speed = speed;
        BuildPayLoad();
    }
    
    public byte[] Payload { get; private set; }
    
    public void Execute()
    {
        Connection.PushMessage(this);
    }

    
    public void DoReceived(byte[] receivedBytes)
    {
        // The reply bytes are not inspected, and success always reports 1.
        OnSuccess?.Invoke(this, new SuccessEventArgs(1));
    }

    public void DoError(ErrorCode errorCode, Exception exception)
    {
        OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult($"Error on writing speed data", errorCode, exception)) );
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
        byte[] suffix = 
        {
            Speed.HighByte(),
            Speed.LowByte()
        };
        Payload = prefix.Concat(suffix).ToArray();
    }
}
