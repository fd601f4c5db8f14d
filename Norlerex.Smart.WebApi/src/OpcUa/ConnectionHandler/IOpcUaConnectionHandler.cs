/*
 * Starts, stops and refreshes the OPC UA server connection.
 */
namespace Norlerex.Smart.WebApi.OpcUa.ConnectionHandler;

public interface IOpcUaConnectionHandler
{
    void StartServer();
    void StopServer();
    void RefreshConnection();
}
