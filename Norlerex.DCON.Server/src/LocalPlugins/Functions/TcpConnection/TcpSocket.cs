using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Norlerex.Common;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.TcpConnection
{
	public class TcpSocket : ISocket
	{
		private readonly string Address;
		public int Port { get; }
		private readonly TcpClient Client;

		public TcpSocket(TcpClient client, string address, int port)
		{
			Client = client;
			Port = port;
			Address = address;
        }

		/// <summary>
		/// Sends the message and reads until the received result contains the delimiter.
		/// </summary>
		/// <param name="message">message <see cref="string"/> to be send</param>
		/// <param name="delimiter">the delimiter marking the end of the answer</param>
		/// <param name="timeoutMilliseconds">timeout accunting a expected network delay</param>
		/// <returns>result of which is the decoded from the received bytes</returns>
		public string Get(string message, string delimiter, int timeoutMilliseconds)
		{
			var sendBytes = Encoding.ASCII.GetBytes(message);
			var readBytes = new byte[2048];
			var stream = Client.GetStream();
			using (var memoryStream = new MemoryStream())
			{
				stream.ReadTimeout = timeoutMilliseconds;
				stream.WriteTimeout = timeoutMilliseconds;
				stream.Write(sendBytes, 0, sendBytes.Length);
				int count = 0;
				string response;
				do
				{
					try
					{
						count = stream.Read(readBytes, 0, readBytes.Length);
					}
					catch (Exception ex)
					{

						var socketException = ex.InnerException as SocketException;

						if (socketException != null)
						{
							if (socketException.ErrorCode == 10053)// Something Happen one Socket Level
							{
								throw new TcpConnectionLostException("Host not reachable");
							}
							if (socketException.ErrorCode == 10060 || socketException.ErrorCode == 10035) // Mono reports a read timeout as WouldBlock
							{
                                throw new TimeoutException("TimeoutException: " + ex);
							}
						}
						count = 0;


					}

					if (count == 0)
					{
						throw new TcpNoDataException("No data returned");
					}

					memoryStream.Write(readBytes, 0, count);
					response = Encoding.UTF8.GetString(memoryStream.ToArray());

				} while (!(response.Contains(delimiter) || count <= 0));


				return CommonToolsExtensions.Trim0(Encoding.UTF8.GetString(memoryStream.ToArray()));
			}
		}

		public void Disconnect()
		{
			Client.Close();
		}

		public void Connect()
		{
			Client.Connect(Address, Port);
		}

    }
}
