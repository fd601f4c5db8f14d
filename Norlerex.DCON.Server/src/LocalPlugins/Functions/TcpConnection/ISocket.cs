/*
 * Abstracts a connectable socket that exchanges a message for a string.
 */
namespace Norlerex.DCON.Server.LocalPlugins.Functions.TcpConnection;

public interface ISocket
{
    string Get(string message, string delimiter, int timeoutMilliseconds);

    void Disconnect();

    void Connect();
}
