/*
 * Interface shaped like NetworkStream, with both timeout names ending in milliseconds. Read's
 * buffer carries the [In, Out] interop attributes, which mark it as filled by the call, and Read
 * returns an int.
 */
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.Wrappers;

public interface IDefaultNetworkStream
{
    bool CanRead { get; }

    bool CanSeek { get; }

    bool CanTimeout { get; }

    bool CanWrite { get; }

    bool DataAvailable { get; }

    long Length { get; }

    long Position { get; set; }

    int ReadTimeoutInMilliseconds { get;  set; }

    Socket Socket { get; }
    
    int WriteTimeoutInMilliseconds { get; set; }
    
    void Write(byte[] buffer, int offset, int count);

    int Read([In, Out] byte[] buffer, int offset, int count);
}
