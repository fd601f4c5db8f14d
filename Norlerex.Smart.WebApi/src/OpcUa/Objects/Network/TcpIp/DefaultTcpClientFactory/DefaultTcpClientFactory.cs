/*
 * Creates a new socket-backed DefaultTcpClient on every call, so categories depend only on
 * IDefaultTcpClientFactory.
 */
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.Wrappers;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.DefaultTcpClientFactory;
public class DefaultTcpClientFactory : IDefaultTcpClientFactory
{
    public IDefaultTcpClient CreateDefaultTcpClient()
    {
        return new DefaultTcpClient();
    }
}
