using System.Globalization;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.OpenProtocol.Client.Driver;
using Norlerex.OpenProtocol.Client.Events;
using OpenProtocolInterpreter.Tightening;

namespace Norlerex.OpenProtocol.Client;

/// <summary>
/// Commands of a tightening controller over Open Protocol, and its result and keep-alive events.
/// </summary>
public interface IOpenProtocolClient
{
    event EventHandler<TighteningDataReceivedEvent> TighteningDataReceived;
    event EventHandler<KeepAliveNotReceivedEvent> KeepAliveNotReceived;

    void Connect(string ip, int port, int timeoutInSeconds, bool enableKeepAlive);
    void Disconnect();
    void SubscribeToTighteningResult(int revision);
    void UnsubscribeFromTighteningResult(int revision);
    void DisableTool();
    void EnableTool();
    void SetTighteningProgram(int programNumber);
    void SetVehicleIdNumber(string identifier);
}

public class DefaultOpenProtocolClient : IOpenProtocolClient
{
    private const int KeepAliveIntervalInMilliseconds = 10000;
    private readonly OpenProtocolDriver Driver;
    private readonly IEventPublisher EventPublisher;
    private Timer KeepAliveTimer;

    public DefaultOpenProtocolClient(OpenProtocolDriver driver, IEventPublisher eventPublisher)
    {
        Driver = driver;
        EventPublisher = eventPublisher;
        Driver.TelegramReceived += OnTelegram;
    }

    public event EventHandler<TighteningDataReceivedEvent> TighteningDataReceived;
    public event EventHandler<KeepAliveNotReceivedEvent> KeepAliveNotReceived;

    public void Connect(string ip, int port, int timeoutInSeconds, bool enableKeepAlive)
    {
        Driver.Connect(ip, port, timeoutInSeconds);
        Driver.SendCommand(1);
        if (enableKeepAlive)
            KeepAliveTimer = new Timer(_ => CheckKeepAlive(), null, KeepAliveIntervalInMilliseconds, KeepAliveIntervalInMilliseconds);
    }

    public void Disconnect()
    {
        KeepAliveTimer?.Dispose();
        Driver.SendCommand(3);
        Driver.Disconnect();
    }

    public void SubscribeToTighteningResult(int revision) => Driver.SendCommand(60, revision);

    public void UnsubscribeFromTighteningResult(int revision) => Driver.SendCommand(63, revision);

    public void DisableTool() => Driver.SendCommand(42);

    public void EnableTool() => Driver.SendCommand(43);

    public void SetTighteningProgram(int programNumber) => Driver.SendCommand(18, 1, programNumber.ToString("000", CultureInfo.InvariantCulture));

    public void SetVehicleIdNumber(string identifier) => Driver.SendCommand(50, 1, (identifier ?? string.Empty).PadRight(25));

    private void CheckKeepAlive()
    {
        if (DateTime.Now - Driver.LastReceived > TimeSpan.FromMilliseconds(3 * KeepAliveIntervalInMilliseconds))
        {
            var lost = new KeepAliveNotReceivedEvent();
            KeepAliveNotReceived?.Invoke(this, lost);
            EventPublisher.Publish(lost);
        }
        try { Driver.Send(9999); } catch (Exception) { }
    }

    private void OnTelegram(object sender, string telegram)
    {
        if (OpenProtocolDriver.MidOf(telegram) != Mid0061.MID) return;
        Driver.Send(62);
        var received = new TighteningDataReceivedEvent(Mid0061.Parse(telegram));
        TighteningDataReceived?.Invoke(this, received);
        EventPublisher.Publish(received);
    }
}
