/*
 * Teaches a complete step by writing one 16-word, 32-byte record at 0x9102 in a single WriteData
 * frame. Only the direction, position, speed and moving force come from the caller. Acceleration,
 * deceleration, pushing settings, areas and in-position are fixed values. The constructor splits
 * every value into its own byte field and calls BuildPayLoad last, which lays those fields out
 * behind the shared seven-byte header. Execute only pushes that prebuilt frame to the connection,
 * and DoReceived or DoError raise OnSuccess with 1 or OnFailure.
 */
using System;
using System.Linq;
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

public class WriteTeachingCommand: IEsfmCommand
{
    public event EventHandler<SuccessEventArgs>? OnSuccess;
    public event EventHandler<ErrorEventArgs>? OnFailure;
    
    private readonly IConnection Connection;
    
    private readonly byte StartAddressHigh;
    private readonly byte StartAddressLow;
    private readonly byte WrittenWordHigh;
    private readonly byte WrittenWordLow;
    private readonly byte NumberOfBytesToWrite;
    
    private readonly byte MovingModeHigh;
    private readonly byte MovingModeLow;
    
    private readonly byte SpeedHigh;
    private readonly byte SpeedLow;
        
    private readonly byte PositionFirstHigh;  
    private readonly byte PositionFirstLow;   
    private readonly byte PositionSecondHigh; 
    private readonly byte PositionSecondLow;
        
    private readonly byte AccelerationHigh;   
    private readonly byte AccelerationLow;   
    private readonly byte DecelerationHigh;   
    private readonly byte DecelerationLow;
        
    private readonly byte PushingForceHigh;   
    private readonly byte PushingForceLow;    
    private readonly byte TriggerLevelHigh;   
    private readonly byte TriggerLevelLow;    
    private readonly byte PushingSpeedHigh;   
    private readonly byte PushingSpeedLow;
        
    private readonly byte MovingForceHigh;    
    private readonly byte MovingForceLow;  
    private readonly byte Area1FirstHigh;     
    private readonly byte Area1FirstLow;      
    private readonly byte Area1SecondHigh;    
    private readonly byte Area1SecondLow; 
    private readonly byte Area2FirstHigh;     
    private readonly byte Area2FirstLow;      
    private readonly byte Area2SecondHigh;    
    private readonly byte Area2SecondLow;
        
    private readonly byte InPositionFirstHigh;
    private readonly byte InPositionFirstLow; 
    private readonly byte InPositionSecondHigh;
    private readonly byte InPositionSecondLow;

    public WriteTeachingCommand(
        IConnection connection,
        MovementMode direction,
        uint position,
        short speed,
        short movingForce
    )
    {
        Connection = connection;
        StartAddressHigh = 0x91;
        StartAddressLow = 0x02;
        WrittenWordHigh = 0x00;
        WrittenWordLow = 0x10;
        // 0x20 = 32 bytes matches the body: 2 for mode, 2 for speed, 4 for position, 4 for
        // acceleration and deceleration, 6 for the pushing settings, 2 for moving force, 8 for the
        // areas and 4 for in-position.
        NumberOfBytesToWrite = 0x20;
        
        MovingModeHigh = 0x00;
        // Relative gives 2 and every other mode gives 1. This is the reverse test of
        // WriteSpecifiedDirectionCommand, which maps only Absolute to 1. The high byte is always
        // zero.
        MovingModeLow = direction == MovementMode.Relative ? (byte) 0x02 : (byte) 0x01;

        var data = new byte[] { speed.HighByte(), speed.LowByte() };
        SpeedHigh = data[0];
        SpeedLow = data[1];

        // The 32-bit position becomes four bytes, the high word's two bytes first and then the low
        // word's, so the high 16-bit half goes out first.
        data = new byte[]
        {
            position.HighWord()[0],
            position.HighWord()[1],
            position.LowWord()[0],
            position.LowWord()[1]
        };
        PositionFirstHigh = data[0];
        PositionFirstLow = data[1];
        PositionSecondHigh = data[2];
        PositionSecondLow = data[3];

        // Fixed at 0x01F4 = 500 for both acceleration and deceleration.
        AccelerationHigh = 0x01;
        AccelerationLow = 0xF4;
        
        DecelerationHigh = 0x01;
        DecelerationLow = 0xF4;
        
        // Pushing force and trigger level are zero and pushing speed is 1; none of these comes
        // from the caller.
        PushingForceHigh = 0x00;
        PushingForceLow = 0x00;
        
        TriggerLevelHigh = 0x00;
        TriggerLevelLow = 0x00;
        
        PushingSpeedHigh = 0x00;
        PushingSpeedLow = 0x01;

        data = new byte[] { movingForce.HighByte(), movingForce.LowByte() };

        MovingForceHigh = data[0];
        MovingForceLow = data[1];

        // Both areas are written as zero 32-bit values, and in-position is written as 0x00000032,
        // which is 50.
        Area1FirstHigh = 0x00;
        Area1FirstLow = 0x00;
        Area1SecondHigh = 0x00;
        Area1SecondLow = 0x00;
        Area2FirstHigh = 0x00;
        Area2FirstLow = 0x00;
        Area2SecondHigh = 0x00;
        Area2SecondLow = 0x00;
        InPositionFirstHigh = 0x00;
        InPositionFirstLow = 0x00;
        InPositionSecondHigh = 0x00;
        InPositionSecondLow = 0x32;
        
        // BuildPayLoad must run after every byte field is assigned. If it were called earlier, it
        // would read the readonly fields at their default of zero.
        BuildPayLoad();
    }
    
    public byte[] Payload { get; private set; }
    
    public void Execute()
    {
        Connection.PushMessage(this);
    }

    
    public void DoReceived(byte[] receivedBytes)
    {
        // The reply is ignored, and success always reports 1.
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
        
        // This order is the wire layout: moving or dropping a field shifts every later byte into
        // another word of the record.
        byte[] body =
        {
            MovingModeHigh,
            MovingModeLow,

            SpeedHigh,
            SpeedLow,

            PositionFirstHigh,
            PositionFirstLow,
            PositionSecondHigh,
            PositionSecondLow,

            AccelerationHigh,
            AccelerationLow,
            DecelerationHigh,
            DecelerationLow,

            PushingForceHigh,
            PushingForceLow,
            TriggerLevelHigh,
            TriggerLevelLow,
            PushingSpeedHigh,
            PushingSpeedLow,

            MovingForceHigh,
            MovingForceLow,

            Area1FirstHigh,
            Area1FirstLow,
            Area1SecondHigh,
            Area1SecondLow,
            Area2FirstHigh,
            Area2FirstLow,
            Area2SecondHigh,
            Area2SecondLow,

            InPositionFirstHigh,
            InPositionFirstLow,
            InPositionSecondHigh,
            InPositionSecondLow
        };
        
        // Payload is assigned only here, so it is fixed once the constructor finishes.
        Payload = prefix.Concat(body).ToArray();
    }
}
