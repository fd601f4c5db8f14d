/*
 * Defines the message payloads passed over the IPC link, plus delegate types for handlers of their
 * results. Read, write and read-write requests address a target by netID, port, aGroup and aIndex.
 * Each result struct echoes netID, port and invokeId and adds adsError, and the read results add
 * the returned bytes. All members are public fields, which XmlSerializer (used by
 * ObjectSerializer) writes and reads.
 */
using System;

namespace Norlerex.IPCLib
{
    public struct IPCCommands
    {
        /// <summary>
        /// A const string, so it can be used in switch cases and attribute arguments.
        /// </summary>
        public const string Cmd_EndApplication = "<END_APP>";
    }

    public static class IPCDelegates
    {
        /// <summary>
        /// Each handler gets its result struct by value, so field changes stay local to the
        /// handler, but a data array is still shared by reference.
        /// </summary>
        public delegate void SendWriteResultHandler(MessageDataWriteResult res);

        public delegate void SendReadResultHandler(MessageDataReadResult res);

        public delegate void SendReadWriteResultHandler(MessageDataReadWriteResult res);
    }

    [Serializable]
    public struct MessageDataRead
    {
        public string netID;
        public Int32 port;
        /// <summary>
        /// Carried by requests and results alike, so a result can be paired with the request that
        /// holds the same value.
        /// </summary>
        public UInt32 invokeId;
        public UInt32 aGroup;
        public UInt32 aIndex;
        /// <summary>
        /// Byte count wanted by the read; unlike the write request, this struct carries no payload.
        /// </summary>
        public UInt32 cbLength;
    }

    [Serializable]
    public struct MessageDataWrite
    {
        public string netID;
        public Int32 port;
        public UInt32 invokeId;
        public UInt32 aGroup;
        public UInt32 aIndex;
        public byte[] data;
    }

    [Serializable]
    public struct MessageDataReadWrite
    {
        public string netID;
        public Int32 port;
        public UInt32 invokeId;
        public UInt32 aGroup;
        public UInt32 aIndex;
        /// <summary>
        /// The read and write lengths are separate because the request sends data and also asks for
        /// a reply of its own size.
        /// </summary>
        public UInt32 cbLengthRead;
        public UInt32 cbLengthWrite;
        public byte[] data;
    }


    [Serializable]
    public struct MessageDataLogMessage
    {
        public string Message;
    }

    [Serializable]
    public struct MessageDataLogMessageEx
    {
        public string Message;
        public Int32 type;
    }

    [Serializable]
    public struct MessageDataReadResult
    {
        public string netID;
        public Int32 port;
        public UInt32 invokeId;
        public UInt32 adsError;
        public byte[] data;
    }

    [Serializable]
    public struct MessageDataWriteResult
    {
        public string netID;
        public Int32 port;
        public UInt32 invokeId;
        public UInt32 adsError;
    }

    [Serializable]
    public struct MessageDataReadWriteResult
    {
        public string netID;
        public Int32 port;
        public UInt32 invokeId;
        public UInt32 adsError;
        public byte[] data;
    }

    [Serializable]
    public struct MessageDataDeviceCreateFailure
    {
        public UInt32 slot;
        public string netID;
        public UInt32 invokeId;
        public UInt32 aGroup;
        public UInt32 aIndex;
        public byte[] data;
    }

    [Serializable]
    public struct MessageDataCustomMessage
    {
        public byte[] data;
    }
}
