/*
 * Drives a device over a TCPIP connection using six-byte frames: a command letter, four ASCII
 * digits and a checksum byte, answered by a frame of the same form. Connect builds a fresh TCPIP
 * and forwards its Connected event as ConnectedEvent. SendInt and Cxxxx share LockObj, so only one
 * request and reply exchange runs at a time. Each writes its frame, waits up to about five seconds
 * for six bytes and verifies the reply's checksum. Fxxxx, Axxxx, Rxxxx and Gxxxx report success
 * only when the reply parses to the value they sent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;
using Norlerex.Common;

namespace Norlerex.ADS.PFCI
{
  // PFCi Com. Port
  internal sealed class ComPFCi : IDisposable
  {
    public delegate void _connected();
    public event _connected ConnectedEvent;

    // Com. Port
    private TCPIP Com;

    /// <summary>
    /// False when Com or either Client link is null, so it can be tested before any Connect.
    /// </summary>
    private bool IsConnected
    {
      get
      {
        if (Com != null && Com.Client != null && Com.Client.Client != null)
        {
          return Com.Client.Client.Connected;
        }

        return false;
      }
    }

    // Buffer für die C-Commands
    private readonly byte[][] CodesC;

    private IPAddress IP;
    private int Port;

    private readonly Object LockObj = new Object();

    // Destruktor
    ~ComPFCi()
    {
      Dispose(false);
    }

    public ComPFCi()
    {
      // Holds 63 frames without checksum, "C0000" to "C0062"; Cxxxx indexes it directly, so codeNr
      // must lie from 0 to 62.
      CodesC = new byte[63][];
      for (var i = 0; i < CodesC.Length; i++)
      {
        CodesC[i] = Encoding.ASCII.GetBytes("C" + i.ToString("0000", CultureInfo.CurrentCulture));
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Com?.Dispose();
        Com = null;
      }
    }

    // Connect zum PFCi über Com.
    internal void Connect(string ip, int port)
    {
      try
      {
        // A string that does not parse throws here, before IP and Port are assigned, so both keep
        // the previous call's values and the exception is only logged.
        IP = IPAddress.Parse(ip);
        Port = port;

        if (IP != null)
        {
          if (Com != null)
          {
            // Unsubscribing before disposal keeps the replaced connection from reaching
            // ComConnected.
            Com.Connected -= ComConnected;
            Com.Dispose();
          }
          Com = new TCPIP(IP.ToString(), Port);
          Com.Connected += ComConnected;
          Com.Connect();
        }
      }
      catch (Exception ex)
      {
        FormFunctions.LoggerItemAddEx("ComPFCi.connect-> Exception:" + ex.Message, LogMessageType.Error);
      }
    }

    private void Reconnect()
    {
      FormFunctions.LoggerItemAddEx($"ComPFCi.Reconnect -> Trying to reconnect the device.", LogMessageType.Information);
      // Depends on a successful earlier Connect, since IP is null until then.
      Connect(IP.ToString(), Port);
    }

    private void ComConnected()
    {
      if (ConnectedEvent != null)
        ConnectedEvent();
    }

    // F-Command
    internal bool Fxxxx(int value)
    {
      if (IsConnected == false)
      {
        FormFunctions.LoggerItemAddEx("ComPFCi100.Fxxxx device not connected!", LogMessageType.Error);
        return false;
      }

      var writeErrorCode = SendInt('F', value);
      // SendInt returns the number parsed from the reply, so success means the device echoed the
      // value.
      return (value == writeErrorCode);
    }

    // Command Rampe
    internal bool Axxxx(int value)
    {
      if (IsConnected == false)
      {
        FormFunctions.LoggerItemAddEx("ComPFCi100.Axxxx device not connected!", LogMessageType.Error);
        return false;
      }

      var writeErrorCode = SendInt('A', value);
      return (value == writeErrorCode);
    }

    // DIN-Command Rampe
    internal bool Rxxxx(int rampe)
    {
      if (IsConnected == false)
      {
        FormFunctions.LoggerItemAddEx("ComPFCi100.Rxxxx device not connected!", LogMessageType.Error);
        return false;
      }

      var writeErrorCode = SendInt('R', rampe);
      return (rampe == writeErrorCode);
    }

    // G-Command Speed
    internal bool Gxxxx(int value)
    {
      if (IsConnected == false)
      {
        FormFunctions.LoggerItemAddEx("ComPFCi100.Gxxxx device not connected!", LogMessageType.Error);
        return false;
      }

      var writeErrorCode = SendInt('G', value);
      return (value == writeErrorCode);
    }

    // C-Commands ausführen
    internal byte[][] Cxxxx(int codeNr)
    {
      if (IsConnected == false)
      {
        FormFunctions.LoggerItemAddEx("ComPFCi100.Cxxxx device not connected!", LogMessageType.Error);
        return null;
      }

      lock (LockObj)
      {
        var btReadWrite = new byte[2][];

        var wc = CodesC[codeNr];
        wc = BuildChecksum(wc);
        btReadWrite[0] = wc; // write

        if (Com.Client.Client.Connected)
        {
          Com.ReadNet();
          // The result of this first ReadNet is discarded; only the read after the wait is taken
          // as the reply.
          Com.WriteNet(wc);
        }
        else
        {
          FormFunctions.LoggerItemAddEx("ComPFCi100.Cxxxx Client not connected!", LogMessageType.Error);
          Reconnect();
          return null;
        }

        // Auf die Antwort des PFCi100 warten
        var loopCount = 0;
        // Waits for a whole six-byte reply; 500 rounds of at least 10 ms give the limit of about
        // five seconds named in the log text.
        while (Com.Client.Client.Available < 6)
        {
          Thread.Sleep(10);
          loopCount++;
          if (loopCount > 500)
          {
            FormFunctions.LoggerItemAddEx("ComPFCi100.Cxxxx - No answer from device in 5000ms.", LogMessageType.Warning);
            return null;
          }
        }

        var rc = Com.ReadNet(); // read
        if (rc != null)
        {
          btReadWrite[1] = rc;

          if (VerifyCheckSum(rc))
            return btReadWrite;

          FormFunctions.LoggerItemAddEx($"ComPFCi100.Cxxxx - CheckSum error Sent: {btReadWrite[0].BarraytoS()} Received: {btReadWrite[1].BarraytoS()}");
          return null;
        }

        FormFunctions.LoggerItemAddEx($"ComPFCi100.Cxxxx - No respond to command {codeNr} ({(Codes)codeNr})", LogMessageType.Warning);
        return null;
      }
    }

    // Build Checksum for Data
    private static byte[] BuildChecksum(byte[] buffer)
    {
      // Sums the bytes with wraparound at 256 and stores the sum in byte 5 of a new six-byte
      // array, after the five frame bytes. For "C0001" the sum is 67 + 3 × 48 + 49 = 260, which is
      // stored as 4.
      byte cs = 0;

      //cs is calculated by adding the available chars together
      foreach (var b in buffer)
      {
        cs = (byte)(cs + b);
      }

      var data = new byte[6];
      var c = 0;

      foreach (var b in buffer)
      {
        data[c] = b;
        c++;
      }

      data[5] = cs;

      return data;
    }

    // Verify Checksum for Data
    private static bool VerifyCheckSum(IReadOnlyList<byte> buffer)
    {
      // Adds every byte but the last modulo 256 and compares the sum with the last byte; the
      // "C0001" frame with checksum 4 passes.
      byte cs = 0;

      //cs is calculated by adding the avilable chars together
      for (var i = 0; i < buffer.Count - 1; i++)
      {
        cs += buffer[i];
      }

      if (cs == buffer[buffer.Count - 1])
        return true;

      return false;
    }

    // Ascii-Code to Int16
    internal static short GetValue(byte[] data)
    {
      // Skips the first and last byte, the letter and the checksum of a six-byte frame, and parses
      // the rest, so "A0123" plus checksum gives 123; text that is not a number throws.
      var asci = Encoding.ASCII.GetString(data, 1, data.Length - 2);
      return Convert.ToInt16(asci);
    }

    /// <summary>
    /// Returns the reply's number, -2 when six bytes do not arrive within about five seconds, -1 on
    /// a checksum mismatch, and 0 when not connected or after a logged exception.
    /// </summary>
    internal int SendInt(char typ, int value)
    {
      if (IsConnected == false)
      {
        FormFunctions.LoggerItemAddEx("ComPFCi100.SendInt device not connected!", LogMessageType.Error);
        Reconnect();
        return 0;
      }

      lock (LockObj)
      {
        try
        {
          // Pads to four digits with the invariant culture, so typ 'F' with value 7 gives "F0007".
          var btWrite = ByteFunctions.StoBarray($"{typ}{value.ToString("0000", CultureInfo.InvariantCulture)}");
          btWrite = BuildChecksum(btWrite);

          if (Com.Client.Client.Connected)
          {
            Com.ReadNet();
            Com.WriteNet(btWrite);
          }

          // Auf die Antwort des PFCi100 warten
          var loopCount = 0;
          while (Com.Client.Client.Available < 6)
          {
            Thread.Sleep(10);
            loopCount++;
            if (loopCount > 500)
            {
              return -2;
            }
          }

          var rc = Com.ReadNet(6);

          //CheckSumVerify
          if (VerifyCheckSum(rc) == false) return -1;

          //cs Correct -> write byte
          var cnt = 0;
          var cut = ByteFunctions.MidByte(rc, 1, 5, ref cnt);

          var value1 = Encoding.ASCII.GetString(cut, 0, cut.Length);
          return Convert.ToInt32(value1, CultureInfo.CurrentCulture);
        }
        catch (Exception ex)
        {
          FormFunctions.LoggerItemAddEx($"ComPFCi100.SendInt({typ}, {value}) Exception:{ex.Message}", LogMessageType.Error);
          return 0;
        }
      } // lock end
    }
  }
}
