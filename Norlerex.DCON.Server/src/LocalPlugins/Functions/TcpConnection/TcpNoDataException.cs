/*
 * Thrown by TcpSocket.Get when a read yields zero bytes or fails with a socket error it maps to
 * nothing else; it adds no state, so serialization only defers to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.TcpConnection
{
	[Serializable]
	public class TcpNoDataException : Exception
	{

		public TcpNoDataException()
		{
		}

		public TcpNoDataException(string message)
			: base(message)
		{
		}

		protected TcpNoDataException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public TcpNoDataException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

	}
}
