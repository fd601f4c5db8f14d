/*
 * Reads one group of four words from an address chosen by a group number and passes the reply to
 * AlarmGroup for parsing. The payload holds the controller id, the read function code, the address
 * split by HighByte and LowByte, then the word count. DoReceived raises OnSuccess with the parsed
 * group, and DoError raises OnFailure.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;
using System.Linq;

namespace Norlerex.Esfm.Communication.Commands;

public class ReadAlarmEsfmCommand : IEsfmCommand
{
    private const byte ReadWordsHigh = 0x00;
    private const byte ReadWordsLow = 0x04;
    private const short StepBaseAddress = 0x0380;
    private readonly IConnection Connection;

    public ReadAlarmEsfmCommand(IConnection connection, short groupNumber)
    {
        // Groups sit four words apart from 0x0380, so group 2 reads from 0x0388; the cast to short
        // wraps for large group numbers.
        var address = (short)(StepBaseAddress + (groupNumber * ReadWordsLow));
        Connection = connection;

        Payload = new byte[]
        {
            ConnectionOptions.ControllerId, KnownFunctionCodes.ReadData, address.HighByte(), address.LowByte(), ReadWordsHigh, ReadWordsLow
        };
    }

    public byte[] Payload { get; }

    public event EventHandler<SuccessEventArgs> OnSuccess;
    public event EventHandler<ErrorEventArgs> OnFailure;

    public void Execute()
    {
        Connection.PushMessage(this);
    }

    public void DoReceived(byte[] receivedBytes)
    {
        // The first reply byte is dropped before the rest is handed to AlarmGroup.
        var alarmGroup = new AlarmGroup(receivedBytes.Skip(1).ToArray());
        OnSuccess?.Invoke(this, new SuccessEventArgs(alarmGroup));
    }

    public void DoError(ErrorCode errorCode, Exception exception)
    {
        OnFailure?.Invoke(this, new ErrorEventArgs(
            new ErrorResult("EchoBack Error", errorCode,
                exception)));
    }
}
