/*
 * Each call wraps a new, not yet connected TcpClient in a TcpSocket; connecting happens later
 * through ISocket.Connect.
 */
using System.Collections.Concurrent;
using System.Net.Sockets;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.TcpConnection
{
	public class SocketFactory : ISocketFactory
	{
		public ISocket CreateSocket(string server, int port)
		{
			return new TcpSocket(new TcpClient(), server, port);
		}
	}
}
