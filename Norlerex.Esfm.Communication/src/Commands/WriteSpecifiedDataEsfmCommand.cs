/*
 * Writes one step data block as a single WriteData frame. The frame has header bytes for the
 * controller id, function code, start address 0x9102, word count 0x0010 and byte count 0x20,
 * followed by the bytes StepData produces. Payload is built once in the constructor, so later
 * changes to the StepData never reach it. Execute only passes the command to the connection, and
 * DoReceived and DoError turn the outcome into OnSuccess or OnFailure.
 */
using System;
using System.Linq;
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;

namespace Norlerex.Esfm.Communication.Commands;

public class WriteSpecifiedDataEsfmCommand: IEsfmCommand
{
    public event EventHandler<SuccessEventArgs>? OnSuccess;
    public event EventHandler<ErrorEventArgs>? OnFailure;

    private readonly IConnection Connection;
    
    private readonly byte StartAddressHigh;
    private readonly byte StartAddressLow;
    private readonly byte WrittenWordHigh;
    private readonly byte WrittenWordLow;
    private readonly byte NumberOfBytesToWrite;
    private readonly StepData StepData;

    public WriteSpecifiedDataEsfmCommand(IConnection connection,  StepData stepData)
    {
        Connection = connection;
        StartAddressHigh = 0x91;
        StartAddressLow = 0x02;
        WrittenWordHigh = 0x00;
        WrittenWordLow = 0x10;
        // 0x20 is 32 bytes, two for each of the 16 words announced above.
        NumberOfBytesToWrite = 0x20;
        StepData = stepData;
        BuildPayLoad();
    }
    
    public byte[] Payload { get; private set; }
    
    public void Execute()
    {
        Connection.PushMessage(this);
    }

    
    public void DoReceived(byte[] receivedBytes)
    {
        // The reply content is not inspected, and success always reports 1.
        OnSuccess?.Invoke(this, new SuccessEventArgs(1));
    }

    public void DoError(ErrorCode errorCode, Exception exception)
    {
        OnFailure?.Invoke(this, new ErrorEventArgs(new ErrorResult($"Error on writing data", errorCode, exception)) );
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
        var data = StepData.ToPayloadByteArray();
        Payload = prefix.Concat(data).ToArray();
    }
}
