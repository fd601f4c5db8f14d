/*
 * Builds a fixed read request for the controller's limit block, which Execute hands to the
 * connection; the connection then calls DoReceived with the reply or DoError on failure.
 * DoReceived slices the reply at fixed offsets into a ControlerParameterLimits and passes it to
 * OnSuccess subscribers. DoError wraps the code and exception for OnFailure. The payload is built
 * once in the constructor and does not change afterwards.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Commands;

/// <summary>
/// Reads the controller limits block: 16 words starting at address 0.
/// </summary>
public class ReadBasicParameterCommand : IEsfmCommand
{
    private readonly IConnection Connection;
    private const short StepBaseAddress = 0x0000;
    private const byte ReadWordsHigh = 0x00;
    /// <summary>
    /// 0x10 is 16 words, which the request sends as the two count bytes 0x00, 0x10.
    /// </summary>
    private const byte ReadWordsLow = 0x10;

    public ReadBasicParameterCommand(IConnection connection)
    {
        Connection = connection;
        BuildPayload();
    }

    public event EventHandler<SuccessEventArgs> OnSuccess;
    public event EventHandler<ErrorEventArgs> OnFailure;

    private void BuildPayload()
    {
        // Request layout is controller id, read function, start address high then low, and word
        // count high then low; for address 0 the two address bytes are 0x00, 0x00.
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
    /// Fixed offsets assume a full reply; a short reply throws IndexOutOfRangeException instead of
    /// raising OnFailure.
    /// </summary>
    public void DoReceived(byte[] receivedBytes)
    {
        // A null reply throws here rather than raising OnFailure.
        if (receivedBytes == null)
        {
            throw new ArgumentNullException("receivedBytes");
        }

        // Bytes 1 to 4 are not read; the first field begins at offset 5.
        var strokePlusBytes = new[] { receivedBytes[5], receivedBytes[6], receivedBytes[7], receivedBytes[8] };
        var strokeMinusBytes = new[] { receivedBytes[9], receivedBytes[10], receivedBytes[11], receivedBytes[12] };
        // Convert.ToUInt16 throws OverflowException when GetShort yields a negative value, so
        // MaxSpeed and MaxAccDcc do not wrap the way a plain cast would.
        var maxSpeedBytes = new[] { receivedBytes[13], receivedBytes[14] };
        var maxAccDccBytes = new[] { receivedBytes[15], receivedBytes[16] };
        var defaultInPositionBytes = new[] { receivedBytes[17], receivedBytes[18], receivedBytes[19], receivedBytes[20] };
        var origOffsetBytes = new[] { receivedBytes[21], receivedBytes[22], receivedBytes[23], receivedBytes[24] };
        // MaxForce is taken from a single byte at offset 25.
        var maxForce = receivedBytes[25];

        // Positions are stored in hundredths and divided by 100, so 5000 becomes 50.00.
        var result = new ControlerParameterLimits
        {
            StrokePlus = strokePlusBytes.GetInt() / 100.0,
            StrokeMinus = strokeMinusBytes.GetInt() / 100.0,
            MaxSpeed = Convert.ToUInt16(maxSpeedBytes.GetShort()),
            MaxAccDcc = Convert.ToUInt16(maxAccDccBytes.GetShort()),
            DefaultInPosition = defaultInPositionBytes.GetInt() / 100.0,
            OrigOffset = origOffsetBytes.GetInt() / 100.0,
            MaxForce = maxForce
        };

        OnSuccess?.Invoke(this, new SuccessEventArgs(result));
    }
}
