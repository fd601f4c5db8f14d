using System.Net.Sockets;
using System.Text;
using Norlerex.OpenProtocol.Client.Exceptions;

namespace Norlerex.OpenProtocol.Client.Tcp;

/// <summary>
/// TCP connection that sends ASCII telegrams ended by NUL and reports every received telegram.
/// </summary>
public class SimpleTcpClient : IDisposable
{
    private TcpClient Client;
    private NetworkStream Stream;

    public event EventHandler<string> MessageReceived;

    public bool IsConnected => Client?.Connected == true;

    public void Connect(string ip, int port, int timeoutInSeconds)
    {
        Client = new TcpClient();
        if (!Client.ConnectAsync(ip, port).Wait(TimeSpan.FromSeconds(timeoutInSeconds)))
            throw new OpenProtocolConnectionException($"No connection to {ip}:{port} within {timeoutInSeconds} seconds.");
        Stream = Client.GetStream();
        Task.Run(ReadLoop);
    }

    public void Send(string message)
    {
        var bytes = Encoding.ASCII.GetBytes(message + "\0");
        Stream.Write(bytes, 0, bytes.Length);
    }

    private async Task ReadLoop()
    {
        var buffer = new byte[4096];
        var pending = new StringBuilder();
        try
        {
            int read;
            while ((read = await Stream.ReadAsync(buffer)) > 0)
            {
                pending.Append(Encoding.ASCII.GetString(buffer, 0, read));
                int end;
                while ((end = pending.ToString().IndexOf('\0')) >= 0)
                {
                    var message = pending.ToString(0, end);
                    pending.Remove(0, end + 1);
                    MessageReceived?.Invoke(this, message);
                }
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
    }

    public void Disconnect() => Client?.Close();

    public void Dispose() => Client?.Dispose();
}
