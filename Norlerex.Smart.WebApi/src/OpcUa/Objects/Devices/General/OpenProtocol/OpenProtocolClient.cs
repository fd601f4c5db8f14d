/*
 * Wraps one Open Protocol connection over TCP: a SimpleTcpClient feeds an OpenProtocolDriver,
 * which backs a DefaultOpenProtocolClient that does the protocol work. Commands pass through only
 * while ClientConnected is set; Connect sets it, Disconnect clears it, and each guarded method
 * throws OpenProtocolConnectionException otherwise. Incoming tightening data is mapped to event
 * arguments, kept as the latest result and re-raised, and missed keep-alives are re-raised too.
 * Dispose releases the TCP client without disconnecting, so an owner disconnects first.
 */
using System;

using AutoMapper;

using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.OpenProtocol.Client;
using Norlerex.OpenProtocol.Client.Driver;
using Norlerex.OpenProtocol.Client.Events;
using Norlerex.OpenProtocol.Client.Exceptions;
using Norlerex.OpenProtocol.Client.Tcp;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Folder;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.General.OpenProtocol.EventData;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.General.OpenProtocol;

public class OpenProtocolClient : IOpcArrayItem, IDisposable
{
    public IOpenProtocolClient InternalOpenProtocolClient;
    private readonly IMapper Mapper;
    private OpenProtocolTighteningResultReceivedEventArgs LatestTighteningResult;
    public bool ClientConnected;
    private readonly SimpleTcpClient SimpleTcpClient;
    private bool Disposed;
    /// <summary>
    /// Revision used for the tightening-result subscription; Connect stores it so Disconnect can
    /// unsubscribe with the same value. It starts at 1.
    /// </summary>
    private int Revision = 1;

    public OpenProtocolClient(int id, IEventPublisher eventPublisher, IMapper mapper)
    {
        Id = id;
        Mapper = mapper;
        SimpleTcpClient = new SimpleTcpClient();
        InternalOpenProtocolClient =
            new DefaultOpenProtocolClient(new OpenProtocolDriver(SimpleTcpClient), eventPublisher);
        // Both events bind to HandleEvent, and the compiler picks the overload matching each
        // event's argument type.
        InternalOpenProtocolClient.TighteningDataReceived += HandleEvent;
        InternalOpenProtocolClient.KeepAliveNotReceived += HandleEvent;
    }

    public int Id { get; }

    public event EventHandler<OpenProtocolTighteningResultReceivedEventArgs> TighteningResultReceived;

    public event EventHandler<KeepAliveNotReceivedEventArgs> KeepAliveNotReceived;

    public void Connect(string ip, int port, int timeoutInSeconds, bool enableKeepAlive, int revision)
    {
        if (ClientConnected)
            throw new OpenProtocolConnectionException(
                "Open Protocol Client is already connected. Please call 'Disconnect' method first.");
        Revision = revision;
        InternalOpenProtocolClient.Connect(ip, port, timeoutInSeconds, enableKeepAlive);
        // The flag is set before subscribing because SubscribeToTighteningResult checks it and
        // would throw otherwise; if the inner Connect throws, the flag stays false.
        ClientConnected = true;
        SubscribeToTighteningResult(revision);
    }

    public void Disconnect()
    {
        ThrowExceptionIfClientIsNotConnected();
        // Unsubscribing must come before the inner disconnect and before the flag is cleared,
        // since the helper requires a connected client.
        UnsubscribeFromTighteningResult(Revision);
        InternalOpenProtocolClient.Disconnect();
        ClientConnected = false;
    }

    private void SubscribeToTighteningResult(int revision)
    {
        ThrowExceptionIfClientIsNotConnected();
        InternalOpenProtocolClient.SubscribeToTighteningResult(revision);
    }

    private void UnsubscribeFromTighteningResult(int revision)
    {
        ThrowExceptionIfClientIsNotConnected();
        InternalOpenProtocolClient.UnsubscribeFromTighteningResult(revision);
    }

    public void DisableTool()
    {
        ThrowExceptionIfClientIsNotConnected();
        InternalOpenProtocolClient.DisableTool();
    }

    public void EnableTool()
    {
        ThrowExceptionIfClientIsNotConnected();
        InternalOpenProtocolClient.EnableTool();
    }

    public void SetTighteningProgram(int programNumber)
    {
        ThrowExceptionIfClientIsNotConnected();
        InternalOpenProtocolClient.SetTighteningProgram(programNumber);
    }

    public void SetVehicleIdNumber(string identifier)
    {
        ThrowExceptionIfClientIsNotConnected();
        InternalOpenProtocolClient.SetVehicleIdNumber(identifier);
    }

    public void HandleEvent(object sender, TighteningDataReceivedEvent e)
    {
        // Copying the delegate to a local keeps a concurrent unsubscribe from nulling it between
        // the check and the call.
        var handler = TighteningResultReceived;
        var eventData = Mapper.Map<OpenProtocolTighteningResultReceivedEventArgs>(e.TighteningData);
        // The result is stored even when nobody is subscribed, so GetLatestTighteningResult can
        // return it later; it stays null until the first result arrives.
        LatestTighteningResult = eventData;
        handler?.Invoke(this, eventData);
    }

    public void HandleEvent(object sender, KeepAliveNotReceivedEvent e)
    {
        var handler = KeepAliveNotReceived;
        handler?.Invoke(this, new KeepAliveNotReceivedEventArgs());
    }

    public OpenProtocolTighteningResultReceivedEventArgs GetLatestTighteningResult()
    {
        return LatestTighteningResult;
    }

    private void ThrowExceptionIfClientIsNotConnected()
    {
        if (!ClientConnected)
            throw new OpenProtocolConnectionException(
                "Open Protocol Client is not connected. Please call 'Connect' method first.");
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // The Disposed flag makes a second Dispose call do nothing.
        if (!Disposed)
        {
            if (disposing)
            {
                SimpleTcpClient?.Dispose();
                InternalOpenProtocolClient = null;
            }

            Disposed = true;
        }
    }
}
