// Stand-in for a tightening controller (a device): speaks Open Protocol over TCP on 127.0.0.1 only.
// It accepts the commands the Smart WebApi sends (MID 0001, 0003, 0018, 0042, 0043, 0050, 0060,
// 0063, 9999), refuses any other with MID 0004, and sends MID 0061 results (revision 1) to a
// subscribed client. Start: dotnet run --project stubs/TighteningControllerStandIn -- <port> [seconds between results]
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace TighteningControllerStandIn;

public sealed class TighteningController : IDisposable
{
    private static readonly int[] Accepted = { 3, 18, 42, 43, 50, 60, 63 };
    private readonly TcpListener Listener;
    private NetworkStream Client;
    private long TighteningId;

    public TighteningController(int port)
    {
        Listener = new TcpListener(IPAddress.Loopback, port);
        Listener.Start();
        Task.Run(AcceptLoop);
    }

    public int Port => ((IPEndPoint)Listener.LocalEndpoint).Port;
    public bool Subscribed { get; private set; }
    public bool ToolEnabled { get; private set; } = true;
    public int ParameterSet { get; private set; }
    public string Vin { get; private set; } = string.Empty;

    public static void Main(string[] args)
    {
        using var controller = new TighteningController(args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 4545);
        var seconds = args.Length > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 5;
        Console.WriteLine($"Tightening controller stand-in on 127.0.0.1:{controller.Port}");
        while (true)
        {
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
            if (controller.Subscribed && controller.ToolEnabled) controller.SendTighteningResult(12.34m, 180, true);
        }
    }

    public void SendTighteningResult(decimal torque, int angle, bool ok)
    {
        var id = Interlocked.Increment(ref TighteningId);
        var now = DateTime.Now.ToString("yyyy-MM-dd:HH:mm:ss", CultureInfo.InvariantCulture);
        var fields = new[]
        {
            "0001", "01", "StandIn".PadRight(25), Vin.PadRight(25), "00", ParameterSet.ToString("000", CultureInfo.InvariantCulture),
            "0000", "0000", ok ? "1" : "0", "1", "1", "001000", "002000", "001500", Hundredths(torque),
            "00000", "00360", "00180", angle.ToString("00000", CultureInfo.InvariantCulture), now, now, "2",
            id.ToString("0000000000", CultureInfo.InvariantCulture)
        };
        Send(61, string.Concat(fields.Select((value, index) => (index + 1).ToString("00", CultureInfo.InvariantCulture) + value)));
    }

    private static string Hundredths(decimal value) => ((int)(value * 100)).ToString("000000", CultureInfo.InvariantCulture);

    private async Task AcceptLoop()
    {
        try
        {
            while (true)
            {
                var connection = await Listener.AcceptTcpClientAsync();
                Client = connection.GetStream();
                _ = Task.Run(() => ReadLoop(connection.GetStream()));
            }
        }
        catch (ObjectDisposedException) { }
        catch (SocketException) { }
    }

    private async Task ReadLoop(NetworkStream stream)
    {
        var buffer = new byte[4096];
        var pending = new StringBuilder();
        int read;
        try
        {
            while ((read = await stream.ReadAsync(buffer)) > 0)
            {
                pending.Append(Encoding.ASCII.GetString(buffer, 0, read));
                int end;
                while ((end = pending.ToString().IndexOf('\0')) >= 0)
                {
                    Handle(pending.ToString(0, end));
                    pending.Remove(0, end + 1);
                }
            }
        }
        catch (IOException) { }
    }

    private void Handle(string telegram)
    {
        var mid = int.Parse(telegram.Substring(4, 4), CultureInfo.InvariantCulture);
        var data = telegram.Length > 20 ? telegram.Substring(20) : string.Empty;
        switch (mid)
        {
            case 1: Send(2, "010000020003StandIn".PadRight(39)); return;
            case 62: return;
            case 9999: Send(9999, string.Empty); return;
            case 18: ParameterSet = int.Parse(data, CultureInfo.InvariantCulture); break;
            case 42: ToolEnabled = false; break;
            case 43: ToolEnabled = true; break;
            case 50: Vin = data.Trim(); break;
            case 60: Subscribed = true; break;
            case 63: Subscribed = false; break;
        }
        Send(Accepted.Contains(mid) ? 5 : 4, mid.ToString("0000", CultureInfo.InvariantCulture) + (Accepted.Contains(mid) ? string.Empty : "99"));
    }

    private void Send(int mid, string data)
    {
        var bytes = Encoding.ASCII.GetBytes($"{20 + data.Length:0000}{mid:0000}001{new string(' ', 9)}{data}\0");
        lock (Listener) Client?.Write(bytes, 0, bytes.Length);
    }

    public void Dispose() => Listener.Stop();
}
