/*
 * Manages TCP sessions: Connect returns a string that Send and Disconnect take as the session id.
 */
namespace Norlerex.DCON.Server.LocalPlugins.Functions.TcpConnection;

public interface ITcpConnector
{
    string Connect(string server, int port);
    string Send(string sessionId, string message, int timeoutMilliseconds, string delimiter);
    void Disconnect(string sessionId);
    void DisconnectAll();
}
