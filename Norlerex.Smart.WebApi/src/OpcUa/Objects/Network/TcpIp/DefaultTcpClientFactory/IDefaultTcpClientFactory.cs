/*
 * Factory contract whose CreateDefaultTcpClient method returns an IDefaultTcpClient.
 */
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.Wrappers;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.DefaultTcpClientFactory;

public interface IDefaultTcpClientFactory
{
    IDefaultTcpClient CreateDefaultTcpClient();
}
