/*
 * Creates an ISocket for a given server name and port.
 */
namespace Norlerex.DCON.Server.LocalPlugins.Functions.TcpConnection;

public interface ISocketFactory
{
    ISocket CreateSocket(string server, int port);
}
