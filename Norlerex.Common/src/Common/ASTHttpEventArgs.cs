using System;
using System.IO;

namespace Norlerex.Common
{
    /// <summary>
    /// Result of a WebThread request: the error code and the response body.
    /// </summary>
    public class ASTHttpEventArgs : EventArgs
    {
        public ASTHttpEventArgs(string message, int error, bool cancelled, byte[] data)
        {
            Message = message;
            Error = (GetWebPage.ErrorCode)error;
            Cancelled = cancelled;
            MS = new MemoryStream(data ?? Array.Empty<byte>());
        }

        public string Message { get; }
        public GetWebPage.ErrorCode Error { get; }
        public bool Cancelled { get; }
        public MemoryStream MS { get; }
    }
}
