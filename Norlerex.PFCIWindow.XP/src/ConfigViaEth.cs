/*
 * Builds a configuration datagram for a device and sends it over UDP. ConfigViaEth.prepareSend
 * writes a header with the new address, flags, password and gateway. It then passes the same
 * writer to each of two xPicoPortConf objects, which pack their options into port records, and
 * ends with DHCPDeviceName. sendToDevice reads the stream prepareSend filled, so prepareSend must
 * run first. sendToDevice sends those bytes and waits for a reply.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Norlerex.Common;

namespace Norlerex.ADS.PFCI
{
  // The xPico bit codes under the Serial_* names that Serial.cs holds with the codes ConfSZGI
  // sets; nested here, so the namespace keeps the one Serial_* set its callers use.
  internal static class XPicoCodes
  {
  enum Serial_Mode
  {
    RS232 = 0x00,
    RS422 = 0x40,
    RS485_TWO_WIRE = 0x80,
    RS485_FOUR_WIRE = 0xc0
  };

  enum Serial_BitCount
  {
    BITS_7 = 0x10,
    BITS_8 = 0x00
  };

  enum Serial_StopBits
  {
    STOP_BITS_2 = 0x08,
    STOP_BITS_1 = 0x00
  };

  enum Serial_BaudRate
  {
    BR_300 = 0x3c,
    BR_600 = 0x1e,
    BR_1200 = 0x0f,
    BR_2400 = 0x07,
    BR_4800 = 0x04,
    BR_9600 = 0x02,
    BR_19200 = 0x01,
    BR_76800 = 0x00,
    BR_14400 = 0x0c,
    BR_28800 = 0x06,
    BR_38400 = 0x09,
    BR_57600 = 0x05,
    BR_230400 = 0x12
  };

  enum Serial_Parity
  {
    PARITY_NONE = 0x00,
    PARITY_ODD = 0x40,
    PARITY_EVEN = 0x80
  };

  enum Serial_Flow
  {
    HARDWARE = 0x00,
    SOFTWARE = 0x40,
    NONE = 0x80,
    RS485 = 0xc0
  };

  enum Serial_AcceptMode
  {
    NOTHING = 0x00,
    ACCEPT_INCOMING = 0x01,
    CONNECT_ON_STARTUP = 0x02,
    /// <summary>
    /// Combines both flags into 0x03.
    /// </summary>
    ALWAYS = ACCEPT_INCOMING | CONNECT_ON_STARTUP
  };

  enum Serial_Response
  {
    NORMAL = 0x00,
    REVERSE = 0x04
  };

  enum Serial_StartUp
  {
    AFTER_FIRST_CHAR = 0x00,
    IMMEDIATELY = 0x08
  };

  enum Serial_Echo
  {
    ECHO_OFF = 0x00,
    ECHO_ON = 0x10
  };

  enum Serial_ConfBits
  {
    CALL_ALWAYS = 0x80,
    ALLOW_ENABLE = 0x40,
    TELNET_NVT = 0x20,
    INVERT_DSR = 0x10,
    INVERT_DCD = 0x08,
    INVERT_CTS = 0x04,
    INVERT_RTS = 0x02,
    INVERT_DTR = 0x01
  };

  enum Serial_FlushOut
  {
    FLUSH_SERIAL_ON_TCPIP_BREAK = 0x40,
    FLUSH_TCPIP_ON_SERIAL_BREAK = 0x80,
    FLUSH_TCPIP_ON_CONNECT = 0xc0
  };

  enum Serial_FlushIn
  {
    FLUSH_TCPIP_RX_BEFORE_CONNECT = 0x20
  };

  enum Serial_ForceTrans
  {
    NO_FORCE_TRANS = 0x00,
    MARK_PARITY = 0x01,
    SPACE_PARITY = 0x10,
    FORCE_TRANSMIT_0 = 0x11
  };

  enum Serial_Packung
  {
    NO_PACKUNG = 0x00,
    INTER_DELIM_1 = 0x02,
    INTER_DELIM_2 = 0x04,
    INTER_DELIM_3 = 0x08
  };
  }

  internal class xPicoPortConf
  {
    /// <summary>
    /// The numbers match the one-based positions of these bytes in the port record: b13 comes after
    /// four option bytes, two ushort ports and the four-byte remoteIP. b21_32 fills the twelve
    /// bytes from position 21 to 32.
    /// </summary>
    private byte b1 = 0, b2 = 0, b3 = 0, b4 = 0, b13 = 0, b14 = 0, b19 = 0, b20 = 0;
    private readonly byte[] b21_32 = new byte[12];
    public Serial_Mode MySMode;
    public Serial_BitCount MySBitCount;
    public Serial_StopBits MySStopBits;
    public Serial_BaudRate MySBaudrate;
    public Serial_Parity MySParity;
    public Serial_Flow MySFlow;
    public ushort localPort;
    public ushort remotePort;
    public uint remoteIP;
    public Serial_AcceptMode MySAcceptMode;
    public Serial_Response MySResponse;
    public Serial_StartUp MySStartup;
    public Serial_Echo MySEcho;
    public Serial_ConfBits MySConfBits;
    public byte TimeOutMinutes = 0;
    public byte TimeOutSecconds = 0;
    public byte sendCharacter01 = 0;
    public byte sendCharacter02 = 0;
    public Serial_FlushOut MySFlushOut;
    public Serial_FlushIn MySFlushIn;
    public Serial_ForceTrans MySForceTrans;
    public Serial_Packung MySPackung;
    public bool withHostList;
    public bool enablePacking = false;
    public bool twoByteSequence = false;
    public bool sendImediateAfterSendChars = false;
    /// <summary>
    /// prepareSend writes whichever of these two public arrays telnetMode selects, at its current
    /// length, so the record is 48 bytes only while that array holds 16 bytes.
    /// </summary>
    public byte[] terminalType = new byte[16];
    public byte[] portPassword = new byte[16];
    public bool telnetMode;

    public void prepareSend(BinaryWriter bWriter)
    {
      // If the writer's stream cannot be written, the call is logged and nothing is written.
      if(bWriter != null && !bWriter.BaseStream.CanWrite)
      {
        FormFunctions.LoggerItemAddEx("[xPicoPortConf.prepareSend] Cannot write to memory stream!", LogMessageType.Error);
        return;
      }

      // The values are OR-ed together: a mode of 0x80, a bit count of 0x10, stop bits of 0x08 and
      // parity 0x00 give b1 = 0x98.
      b1 = (byte)((byte)MySMode | (byte)MySBitCount | (byte)MySParity | (byte)this.MySStopBits);
      b2 = (byte)this.MySBaudrate;
      b3 = (byte)this.MySFlow;
      b4 = 0;

      // The flag bytes are cleared on every call, so only the current options are set.
      b13 = 0;
      b19 = 0;
      b20 = 0;
      if (withHostList == true)
        b13 = 0x20;

      // For example, with withHostList set, an accept mode of 0x03 and a start-up of 0x08, b13 =
      // 0x20 | 0x03 | 0x08 = 0x2B.
      b13 = (byte)(b13 | (byte)MySAcceptMode | (byte)MySResponse | (byte)MySStartup | (byte)MySEcho);
      b14 = (byte)MySConfBits;

      if (enablePacking)
        b19 = 128;

      // enablePacking supplies the top bit, so together with a flush-out of 0x40, b19 becomes
      // 0xC0.
      b19 = (byte)(b19 | (byte)this.MySFlushOut | (byte)MySFlushIn);

      if (twoByteSequence)
        b20 = 0x10;

      if (sendImediateAfterSendChars)
        b20 = (byte)(0x20 | b20);

      // NO_FORCE_TRANS adds no bits; FORCE_TRANSMIT_0 adds 0x11.
      b20 = (byte)(b20 | (byte)this.MySForceTrans | (byte)MySPackung);
      // BinaryWriter writes the ushort and uint fields little-endian, so localPort 10001 goes out
      // as the bytes 0x11, 0x27.
      bWriter.Write(b1);
      bWriter.Write(b2);
      bWriter.Write(b3);
      bWriter.Write(b4);
      bWriter.Write(localPort);
      bWriter.Write(remotePort);
      bWriter.Write(remoteIP);
      bWriter.Write(b13);
      bWriter.Write(b14);
      bWriter.Write(this.TimeOutMinutes);
      bWriter.Write(this.TimeOutSecconds);
      bWriter.Write(sendCharacter01);
      bWriter.Write(sendCharacter02);
      bWriter.Write(b19);
      bWriter.Write(b20);
      bWriter.Write(b21_32);

      if (telnetMode)
        bWriter.Write(terminalType);
      else
        bWriter.Write(portPassword);
    }
  }

  internal sealed class ConfigViaEth : IDisposable
  {
    private MemoryStream MemStream;
    public xPicoPortConf Port1 = new xPicoPortConf();
    public xPicoPortConf Port2 = new xPicoPortConf();

    private Socket socket;

    private byte h1, h2, h3;

    private byte h4 = 0xFD;
    public uint NewIP;
    public byte[] password = new byte[4];
    public byte m_flag = 0;
    public byte hostBits = 0;
    public byte keepAlive = 0;
    private byte b_reserve = 0;
    public uint Gateway;
    public byte[] DHCPDeviceName = new byte[8];

    private string FuncIP;

    public ConfigViaEth(string IP)
    {
      FuncIP = IP;
    }

    #region IDisposable Support
    private bool disposed;

    private void Dispose(bool disposing)
    {
      if (disposed)
        return;

      if (disposing)
      {
        MemStream?.Close();
        MemStream = null;
        Port1 = null;
        Port2 = null;

        disposed = true;
      }
    }

    // Dispose(bool disposing) is executed in both
    // Dispose() and a destructor
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~ConfigViaEth()
    {
      Dispose(false);
    }

    #endregion IDisposable Support

    public void prepareSend()
    {
      // Each call starts a new stream, so only the latest configuration is sent. With leaveOpen
      // true, the stream stays readable for sendToDevice after the writer is disposed.
      MemStream = new MemoryStream();
      using (var bWriter = new BinaryWriter(MemStream, Encoding.UTF8, true))
      {
        // The header holds four single bytes, NewIP, four more single bytes, the four-byte
        // password and Gateway, 20 bytes in all; with two 48-byte port records and the 8-byte
        // name, the datagram is 124 bytes.
        bWriter.Write(h1);
        bWriter.Write(h2);
        bWriter.Write(h3);
        bWriter.Write(h4);
        bWriter.Write(NewIP);
        bWriter.Write(b_reserve);
        bWriter.Write(m_flag);
        bWriter.Write(hostBits);
        bWriter.Write(keepAlive);
        bWriter.Write(password);
        bWriter.Write(Gateway);
        // Dispose sets Port1 and Port2 to null, so these checks make a later call write default
        // port records instead of throwing.
        if (Port1 == null)
          Port1 = new xPicoPortConf();
        
        if (Port2 == null)
          Port2 = new xPicoPortConf();
        
        Port1.prepareSend(bWriter);
        Port2.prepareSend(bWriter);
        bWriter.Write(DHCPDeviceName);
      }
    }

    public void sendToDevice(string IpAd)
    {
      using (var mySocket = socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
      {
        var Address = IPAddress.Parse(FuncIP);
        EndPoint remoteEP = new IPEndPoint(Address, 30718);

        // Copies the whole stream from its start, so the datagram is exactly what the last
        // prepareSend wrote; without an earlier prepareSend, MemStream is null.
        var data = new byte[MemStream.Length];
        MemStream.Seek(0, SeekOrigin.Begin);
        MemStream.Read(data, 0, (int) MemStream.Length);

        socket.SendTo(data, remoteEP);

        // Each Poll waits up to 10,000,000 microseconds, that is 10 seconds, and any datagram
        // restarts the wait. The method returns on a 4-byte reply whose fourth byte is 0xfb, or
        // after 10 quiet seconds, and in both cases it gives the caller no result.
        while (socket.Poll(10000000, SelectMode.SelectRead))
        {
          data = new byte[4096];

          if (socket.ReceiveFrom(data, ref remoteEP) == 4)
          {
            if (data[3] == 0xfb)
              return;
          }
        }
      }
    }
  }
}
