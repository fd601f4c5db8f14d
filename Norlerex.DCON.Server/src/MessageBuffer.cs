namespace Norlerex.DCON.Server
{
    /// <summary>
    /// One ADS request as the server hands it to a device, and the answer data the device puts back.
    /// </summary>
    public class MessageBuffer
    {
        /// <summary>Sender of the request (an AMS address); the answer goes back to it.</summary>
        public object rAddr;
        public uint invokeId;
        public uint indexGroup;
        public uint indexOffset;
        public uint cbLength;
        public uint cbReadLength;
        public uint cbWriteLength;
        public byte[] data;
        public uint slot;

        /// <summary>False for requests the server makes itself: their results are not sent.</summary>
        public bool MustSendAnswerToPLC = true;

        public bool ShouldLogMessage = true;
    }
}
