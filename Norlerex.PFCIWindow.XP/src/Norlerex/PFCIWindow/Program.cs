using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Norlerex.ADS.PFCI;
using Norlerex.Common;
using Norlerex.DCON.Server;
using Norlerex.IPCLib;
using Norlerex.UI.Language;
using TwinCAT.Ads;


namespace Norlerex.PFCIWindow
{
  /// <summary>
  /// Helper process entry point: exits with -1 when no port argument is given, otherwise serves
  /// requests until an "&lt;END_APP&gt;" custom message arrives, then returns 0.
  /// </summary>
  static class Program
  {
    private static IPCQueue IPCClient;

    /// <summary>
    /// Main blocks on this event after setup; only the "&lt;END_APP&gt;" branch of
    /// IPCClient_Received sets it, which lets shutdown proceed.
    /// </summary>
    internal static readonly AutoResetEvent AutoResetEvent = new AutoResetEvent(false);
    private static PFCi100 Pfci = new PFCi100(new MessageBuffer());

    /// <summary>
    /// Der Haupteinstiegspunkt für die Anwendung.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
      // With more than one argument the setup block is skipped, so the process deletes the PID
      // file and exits with 0 right away.
      if (args == null || args.Length == 0)
      {
        Console.WriteLine("args is null. One Parameter (Port) is needed");
        return -1;
      }

#if DEBUG
      MessageBox.Show($"PFCi-Window: Attach debugger...");
#endif

      FormFunctions.ShowDebugMessages = true;
      FormFunctions.ShowErrors = true;
      FormFunctions.ShowInformations = true;
      FormFunctions.ShowSuccess = true;
      FormFunctions.ShowWarnings = true;


      FormFunctions.AppendLogItemEvent += IPCClient_OnAppendLogItem;
      FormFunctions.AppendLogItemExEvent += IPCClient_OnAppendLogItemEx;

      // PidFilePath is assigned only inside this branch; all other paths reach DeletePidFile with
      // it still null.
      if (args.Length == 1)
      {
        var port = Convert.ToUInt16(args[0], CultureInfo.InvariantCulture);
        // One PID file per port, e.g. port 5000 gives "running-5000.pid", so helpers on different
        // ports do not kill each other.
        PidFilePath = Path.Combine(Tools.ApplicationPath, $"running-{port}.pid");

        // Must run before CreatePidFile, because CreatePidFile does nothing while a file from an
        // earlier run still exists.
        KillOldInstance();

        IPCClient = new IPCQueue(port, false);
        IPCClient.Recieved += IPCClient_Received;

        Pfci.SendEmitReadResult += IPCClient_SendReadResult;
        Pfci.SendEmitReadWriteResult += IPCClient_SendReadWriteResult;
        Pfci.SendEmitWriteResult += IPCClient_SendWriteResult;
        Pfci.DeviceCreateFailure += IPCClient_SendDeviceCreateFailure;

        // Handlers are attached before the client starts, so no request or result arriving
        // immediately is lost.
        IPCClient.StartClient();

        CreatePidFile();

        LanguageSettings.LanguageFile = @"..\Language.csv";
        LanguageSettings.Separator = ',';
        LanguageSettings.LoadFromDisk = false;

        // Blocks the main thread until a shutdown request is received.
        AutoResetEvent.WaitOne();

        // The delete path (Pfci still set) ends here too: the plug-in waits for this echo.
        if (Pfci != null)
          IPCClient.Send(new MessageDataCustomMessage { data = ByteFunctions.toByteArray(IPCCommands.Cmd_EndApplication) }, IPCQueue.SendTimeout);
        IPCClient.CloseConnection();
      }

      DeletePidFile();
      Application.Exit();

      return 0;
    }

    /// <summary>
    /// Reads the PID recorded by an earlier run on the same port and kills that process when it runs
    /// the same program file; the PID file is deleted in every case.
    /// </summary>
    private static void KillOldInstance()
    {
      var id = ReadPidFile();

      if (id > 0)
      {
        try
        {
          // PIDs are reused, so the recorded id may belong to an unrelated process by now.
          var proc = Process.GetProcessById(id);
          // (Mono names only its own process after the assembly, others "mono-sgen".)
          if (proc != null && proc.MainModule.FileName == Process.GetCurrentProcess().MainModule.FileName)
          {
            proc.Kill();
          }
        }
        // ReSharper disable once EmptyGeneralCatchClause
        catch
        {
          // is already stopped
        }
        DeletePidFile();
      }
    }

    private static string PidFilePath { get; set; }

    private static void CreatePidFile()
    {
      // An existing file is kept as it is, so the PID of this process is written only when no file
      // is present.
      if (File.Exists(PidFilePath)) return;

      using (var stream = File.CreateText(PidFilePath))
      {
        stream.Write(Process.GetCurrentProcess().Id);
        stream.Flush();
      }
    }

    /// <summary>
    /// Returns -1 when there is no file; content that is not a number throws out of this method.
    /// </summary>
    private static int ReadPidFile()
    {
      if (!File.Exists(PidFilePath))
        return -1;

      using (TextReader reader = new StreamReader(File.OpenRead(PidFilePath)))
      {
        return Convert.ToInt32(reader.ReadLine());
      }
    }

    private static void DeletePidFile()
    {
      if (File.Exists(PidFilePath))
        File.Delete(PidFilePath);
    }

    private static void IPCClient_SendDeviceCreateFailure(uint slot, MessageBuffer msg)
    {
      var msgData = new MessageDataDeviceCreateFailure
      {
        slot = slot,
        netID = msg.rAddr.ToString(),
        invokeId = msg.invokeId,
        aGroup = msg.indexGroup,
        aIndex = msg.indexOffset,
        data = msg.data
      };

      IPCClient.Send(msgData, IPCQueue.SendTimeout);
    }

    private static void IPCClient_SendWriteResult(MessageDataWriteResult res)
    {
      IPCClient.Send(res, IPCQueue.SendTimeout);
    }

    private static void IPCClient_SendReadWriteResult(MessageDataReadWriteResult res)
    {
      IPCClient.Send(res, IPCQueue.SendTimeout);
    }

    private static void IPCClient_SendReadResult(MessageDataReadResult res)
    {
      IPCClient.Send(res, IPCQueue.SendTimeout);
    }

    private static void IPCClient_OnAppendLogItemEx(string message, LogMessageType type)
    {
      var msgData = new MessageDataLogMessageEx
      {
        Message = message,
        type = (int)type
      };

      IPCClient.Send(msgData, IPCQueue.SendTimeout);
    }

    private static void IPCClient_OnAppendLogItem(string message)
    {
      var msgData = new MessageDataLogMessage
      {
        Message = message
      };

      IPCClient.Send(msgData, IPCQueue.SendTimeout);
    }

    /// <summary>
    /// Dispatches on the exact runtime type; subclasses of the message types match none of the
    /// branches.
    /// </summary>
    private static void IPCClient_Received(object data)
    {
      if (data == null) return;

      var type = data.GetType();

      if (type == typeof(MessageDataRead))
      {
        var rdata = (MessageDataRead) data;
        Pfci.ThreadFuncAdsRead(new AmsAddress(rdata.netID, rdata.port), rdata.invokeId, rdata.aGroup, rdata.aIndex, rdata.cbLength);
      }

      if (type == typeof(MessageDataWrite))
      {
        var wdata = (MessageDataWrite) data;
        Pfci.ThreadFuncAdsWrite(new AmsAddress(wdata.netID, wdata.port), wdata.invokeId, wdata.aGroup, wdata.aIndex, wdata.data);
      }

      if (type == typeof(MessageDataReadWrite))
      {
        var rwdata = (MessageDataReadWrite) data;
        Pfci.ThreadFuncAdsReadWrite(new AmsAddress(rwdata.netID, rwdata.port), rwdata.invokeId, rwdata.aGroup, rwdata.aIndex, rwdata.cbLengthRead, rwdata.cbLengthWrite, rwdata.data);
      }

      if (type == typeof(MessageDataCustomMessage))
      {
        // client disconnected and want to kill the window
        var cmsg = (MessageDataCustomMessage) data;

        var msg = ByteFunctions.BarraytoS(cmsg.data);
        // Any other custom message is ignored without a reply.
        if (msg != IPCCommands.Cmd_EndApplication)
          return;

        // The request is echoed back before teardown as the acknowledgement that the window is
        // ending.
        IPCClient.Send(cmsg, IPCQueue.SendTimeout);

        Pfci.Dispose();
        // A read or write request arriving after this point would dereference null.
        Pfci = null;

        AutoResetEvent.Set();
      }
    }
  }
}
