/*
 * Thrown by TcpSocket.Get when a read fails with socket error 10053, so callers can tell a dropped
 * connection apart from a timeout or an empty read; it adds no state, so serialization only defers
 * to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.TcpConnection
{
	[Serializable]
	public class TcpConnectionLostException : Exception
	{

		public TcpConnectionLostException()
		{
		}

		public TcpConnectionLostException(string message)
			: base(message)
		{
		}

		protected TcpConnectionLostException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public TcpConnectionLostException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

	}
}
