using System.Collections.Concurrent;
using System.Globalization;
using Norlerex.OpenProtocol.Client.Exceptions;
using Norlerex.OpenProtocol.Client.Tcp;

namespace Norlerex.OpenProtocol.Client.Driver;

/// <summary>
/// Builds Open Protocol telegrams (20-character header: length, MID, revision, spare) and pairs
/// each command with its answer: MID 0002 / 0005 accept it, MID 0004 refuses it.
/// </summary>
public class OpenProtocolDriver
{
    private const int ReplyTimeoutInMilliseconds = 5000;
    private readonly SimpleTcpClient TcpClient;
    private readonly BlockingCollection<string> Replies = new();
    private readonly object CommandLock = new();

    public OpenProtocolDriver(SimpleTcpClient tcpClient)
    {
        TcpClient = tcpClient;
        TcpClient.MessageReceived += OnMessage;
    }

    /// <summary>Every telegram that is not an answer to a command, e.g. MID 0061 or 9999.</summary>
    public event EventHandler<string> TelegramReceived;

    public DateTime LastReceived { get; private set; }

    public void Connect(string ip, int port, int timeoutInSeconds) => TcpClient.Connect(ip, port, timeoutInSeconds);

    public void Disconnect() => TcpClient.Disconnect();

    public static int MidOf(string telegram) => int.Parse(telegram.Substring(4, 4), CultureInfo.InvariantCulture);

    public static string Build(int mid, int revision, string data = "") =>
        $"{20 + data.Length:0000}{mid:0000}{revision:000}{new string(' ', 9)}{data}";

    public void Send(int mid, int revision = 1, string data = "") => TcpClient.Send(Build(mid, revision, data));

    public string SendCommand(int mid, int revision = 1, string data = "")
    {
        lock (CommandLock)
        {
            while (Replies.TryTake(out _)) { }
            Send(mid, revision, data);
            if (!Replies.TryTake(out var reply, ReplyTimeoutInMilliseconds))
                throw new OpenProtocolConnectionException($"No answer to MID {mid:0000}.");
            if (MidOf(reply) == 4)
                throw new OpenProtocolConnectionException($"MID {mid:0000} refused with error {reply.Substring(24).Trim()}.");
            return reply;
        }
    }

    private void OnMessage(object sender, string telegram)
    {
        if (telegram.Length < 20) return;
        LastReceived = DateTime.Now;
        var mid = MidOf(telegram);
        if (mid is 2 or 4 or 5)
            Replies.Add(telegram);
        else
            TelegramReceived?.Invoke(this, telegram);
    }
}
