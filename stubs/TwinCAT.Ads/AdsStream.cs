// Stand-in for the TwinCAT.Ads package: PLC memory read as a stream.
using System;
using System.IO;
using System.Text;

namespace TwinCAT.Ads
{
    public class AdsStream : MemoryStream
    {
        public AdsStream(byte[] buffer) : base(buffer) { }
    }

    /// <summary>Reads PLC data types from PLC memory.</summary>
    public class AdsBinaryReader : BinaryReader
    {
        public AdsBinaryReader(AdsStream stream) : base(stream) { }

        /// <summary>Reads a fixed-size PLC STRING field of <paramref name="byteLength"/> bytes and cuts it at the first NUL.</summary>
        public string ReadPlcString(int byteLength, Encoding encoding)
        {
            var text = encoding.GetString(ReadBytes(byteLength));
            var end = text.IndexOf('\0');
            return end < 0 ? text : text.Substring(0, end);
        }

        /// <summary>PLC DATE: seconds since 1970-01-01 as a 32-bit value.</summary>
        public DateTime ReadPlcDATE() => new DateTime(1970, 1, 1).AddSeconds(ReadUInt32());
    }
}
