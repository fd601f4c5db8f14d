/*
 * Requests the controller's default motion block and converts the reply into a
 * ControlerDefaultParameterValues for OnSuccess subscribers. Execute pushes the payload built once
 * in the constructor. The connection then calls DoReceived with the reply, or DoError, which
 * raises OnFailure. Parsing reads fixed positions only. A null reply therefore raises
 * ArgumentNullException out of DoReceived, and OnFailure is not raised.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

/// <summary>
/// Reads default motion values: 24 words starting at 0x0058.
/// </summary>
public class ReadDefaultParameterCommand : IEsfmCommand
{
    private readonly IConnection Connection;
    private const short StepBaseAddress = 0x0058;
    private const byte ReadWordsHigh = 0x00;
    /// <summary>
    /// 0x18 is 24 words, or 48 data bytes; only bytes 1 to 28 are parsed, so anything after byte 28
    /// is ignored.
    /// </summary>
    private const byte ReadWordsLow = 0x18;

    public ReadDefaultParameterCommand(IConnection connection)
    {
        Connection = connection;
        BuildPayload();
    }

    public event EventHandler<SuccessEventArgs> OnSuccess;
    public event EventHandler<ErrorEventArgs> OnFailure;

    private void BuildPayload()
    {
        // Same layout as the other reads: controller id, read function, address 0x00 0x58, then
        // count 0x00 0x18.
        Payload = new byte[]
        {
            ConnectionOptions.ControllerId,
            KnownFunctionCodes.ReadData,
            StepBaseAddress.HighByte(),
            StepBaseAddress.LowByte(),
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
    /// Fields are read at fixed offsets starting at byte 1; a reply shorter than 29 bytes throws.
    /// </summary>
    public void DoReceived(byte[] receivedBytes)
    {
        if (receivedBytes == null)
        {
            throw new ArgumentNullException("receivedBytes");
        }

        // Eight 16-bit fields sit back to back from offset 1, two bytes each, so the last one ends
        // at byte 16.
        var movementModeBytes = new[] { receivedBytes[1], receivedBytes[2] };
        var speedBytes = new[] { receivedBytes[3], receivedBytes[4] };
        var accelerationBytes = new[] { receivedBytes[5], receivedBytes[6] };
        var decelerationBytes = new[] { receivedBytes[7], receivedBytes[8] };
        var pushingForceBytes = new[] { receivedBytes[9], receivedBytes[10] };
        var triggerLevelBytes = new[] { receivedBytes[11], receivedBytes[12] };
        var pushingSpeedBytes = new[] { receivedBytes[13], receivedBytes[14] };
        var movingForceBytes = new[] { receivedBytes[15], receivedBytes[16] };
        // The three 32-bit fields follow from byte 17, four bytes each, ending at byte 28.
        var area1Bytes = new[] { receivedBytes[17], receivedBytes[18], receivedBytes[19], receivedBytes[20] };
        var area2Bytes = new[] { receivedBytes[21], receivedBytes[22], receivedBytes[23], receivedBytes[24] };
        // In the conversion below, a 16-bit value that GetShort returns as -1 becomes 65535, and a
        // raw 32-bit value of 250 becomes 2.50. MovementMode is cast without a range check, so an
        // unlisted code still yields an enum value.
        var inPositionBytes = new[] { receivedBytes[25], receivedBytes[26], receivedBytes[27], receivedBytes[28] };

        // 16-bit fields are cast to ushort, so raw values above 32767 keep their unsigned meaning.
        // The three 32-bit fields are in hundredths.
        var result = new ControlerDefaultParameterValues
        {
            MovementMode = (MovementMode)movementModeBytes.GetShort(),
            Speed = (ushort)speedBytes.GetShort(),
            Acceleration = (ushort)accelerationBytes.GetShort(),
            Deceleration = (ushort)decelerationBytes.GetShort(),
            PushingForce = (ushort)pushingForceBytes.GetShort(),
            TriggerLevel = (ushort)triggerLevelBytes.GetShort(),
            PushingSpeed = (ushort)pushingSpeedBytes.GetShort(),
            MovingForce = (ushort)movingForceBytes.GetShort(),
            Area1 = area1Bytes.GetInt() / 100.0,
            Area2 = area2Bytes.GetInt() / 100.0,
            InPosition = inPositionBytes.GetInt() / 100.0
        };

        OnSuccess?.Invoke(this, new SuccessEventArgs(result));
    }
}
