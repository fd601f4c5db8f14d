/*
 * Forwards each member to a wrapped System.Net.Sockets.NetworkStream behind IDefaultNetworkStream,
 * so TcpClient reads and writes through the interface. ReadTimeout and WriteTimeout are exposed
 * under millisecond-suffixed names.
 */
using System.Net.Sockets;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.Wrappers;

public class DefaultNetworkStream : IDefaultNetworkStream
{
    private readonly NetworkStream InternalStream;

    public DefaultNetworkStream(NetworkStream stream)
    {
        InternalStream = stream;
    }

    public DefaultNetworkStream()
    {
    }

    public bool CanRead => InternalStream.CanRead;

    public bool CanSeek => InternalStream.CanSeek;

    public bool CanTimeout => InternalStream.CanTimeout;

    public bool CanWrite => InternalStream.CanWrite;

    /// <summary>
    /// TcpClient polls this to decide whether a read would find buffered data.
    /// </summary>
    public bool DataAvailable => InternalStream.DataAvailable;

    /// <summary>
    /// NetworkStream cannot seek, so Length and Position throw NotSupportedException, and CanSeek
    /// reports false.
    /// </summary>
    public long Length => InternalStream.Length;

    public long Position
    {
        get
        {
            return InternalStream.Position;
        }
        set
        {
            InternalStream.Position = value;
        }
    }

    public int ReadTimeoutInMilliseconds
    {
        get
        {
            return InternalStream.ReadTimeout;
        }
        set
        {
            InternalStream.ReadTimeout = value;
        }
    }

    public Socket Socket => InternalStream.Socket;

    public int WriteTimeoutInMilliseconds
    {
        get
        {
            return InternalStream.WriteTimeout;
        }
        set
        {
            InternalStream.WriteTimeout = value;
        }
    }

    public void Write(byte[] buffer, int offset, int count)
    {
        InternalStream.Write(buffer, offset, count);
    }

    /// <summary>
    /// Returns the number of bytes actually read, which can be fewer than count.
    /// </summary>
    public int Read(byte[] buffer, int offset, int count)
    {
        return InternalStream.Read(buffer, offset, count);
    }
}
