using System;
using System.Collections.Concurrent;
using System.Globalization;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.TcpConnection
{
	/// <summary>
	/// Channel Wrapper Implementation around System.Net.Sockets.TcpClient.
	/// This Channel is capable of handling multiple connections at the same time.
	/// </summary>
	
	public class TcpConnector : ITcpConnector
	{
		private static readonly ConcurrentDictionary<string, ISocket> Connections = new ConcurrentDictionary<string, ISocket>();
        
        public ISocketFactory SocketFactory { get; }

		public TcpConnector(ISocketFactory socketFactory)
		{
            SocketFactory = socketFactory;
		}

		/// <summary>
		/// Start Connection to TCP Server defined by IP Adresse and Port.
		/// Returns a unique Session Handle to distinguish between various connections.
		/// </summary>
		public string Connect(string server, int port)
		{
			var SessionId = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);

			var tcpClient = SocketFactory.CreateSocket(server, port);
			tcpClient.Connect();
			Connections.AddOrUpdate(SessionId, tcpClient, (s, c) => tcpClient);
			return SessionId;
		}

		/// <summary>
		/// TCP Function that sends a tcp-message and waits for a response from Server.
		/// The given delimiter in the response from the server will indicate end of communication.
		/// Returns the communication as string.
		/// </summary>
		public string Send(string sessionId, string message, int timeoutMilliseconds, string delimiter)
		{
			ISocket client;

			Connections.TryGetValue(sessionId, out client);

			if (client == null)
			{
				throw new InvalidOperationException("[TcpConnector.Send] SessionId '" + sessionId + "' does not exist.");
            }
			return client.Get(message, delimiter, timeoutMilliseconds);
		}

		/// <summary>
		/// TCP FUNCTION which removes the session and closes its connection.
		/// </summary>
		public void Disconnect(string sessionId)
		{
			ISocket client;

			Connections.TryRemove(sessionId, out client);
			if (client == null)
			{
				throw new InvalidOperationException("[TcpConnector.Disconnect] SessionId '" + sessionId + "' does not exist.");
			}
			client.Disconnect();
		}

		public void DisconnectAll()
		{
			foreach (ISocket connection in Connections.Values)
			{
				connection.Disconnect();
			}

			Connections.Clear();

		}

	}
}
