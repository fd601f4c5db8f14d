/*
 * Interface shaped like TcpClient, with buffer sizes and timeouts named by unit. It adds wrapper
 * state: whether the inner client is disposed, whether it should be connected, and whether
 * automatic reconnection is on. It is IDisposable, and GetStream returns an IDefaultNetworkStream
 * rather than a NetworkStream.
 */
using System.Net.Sockets;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.Wrappers;

public interface IDefaultTcpClient : IDisposable
{
    bool InternalClientIsDisposed { get; }
    bool ShouldBeConnected { get; }

    bool AutoReconnectActive { get; set; }

    int Available { get; }

    Socket Client { get; set; }

    bool Connected { get; }

    bool ExclusiveAddressUse { get; set; }

    LingerOption LingerState { get; set; }

    bool NoDelay { get; set; }

    int ReceiveBufferSizeInByte { get; set; }

    int ReceiveTimeoutInMilliseconds { get; set; }

    int SendBufferSizeInByte { get; set; }

    int SendTimeoutInMilliseconds { get; set; }

    
    IAsyncResult BeginConnect(string host, int port, AsyncCallback requestCallback, object state);
    
    void Close();

    void Connect(string hostname, int port);
    
    Task ConnectAsync(string hostname, int port);

    void EndConnect(IAsyncResult asyncResult);

    IDefaultNetworkStream GetStream();
}
