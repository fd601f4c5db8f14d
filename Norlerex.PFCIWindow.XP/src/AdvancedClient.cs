/*
 * A TcpClient whose constructor starts a thread that reads the socket's connection state every 100
 * ms. On the first poll that finds the socket connected after it was not, the thread raises
 * Connected and ends. The loop also ends when ThreadStop is set, either by application exit or by
 * Dispose. Dispose waits for the thread, disposes the network stream while the socket is
 * connected, and hands the event name to EventHanderRemover.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using Norlerex.Common;

namespace Norlerex.ADS.PFCI
{
  // Eigenes TCPIP für PFCi
  internal sealed class AdvancedClient : TcpClient
  {
    public delegate void ConnectedHandler();
    public event ConnectedHandler Connected;
    private readonly Thread TimerThread;
    /// <summary>
    /// Starts false, so a socket that is already connected at the first poll raises Connected at
    /// once.
    /// </summary>
    private bool OldConnection;
    private bool ThreadStop;

    public AdvancedClient()
    {
      TimerThread = new Thread(TimerFunction);
      TimerThread.Name = "AdvancentClient.TimerThread";
      TimerThread.Start();

      System.Windows.Forms.Application.ApplicationExit += Application_ApplicationExit;
    }

    private void Application_ApplicationExit(object sender, EventArgs e)
    {
      ThreadStop = true;
    }

    public new void Dispose()
    {
      base.Dispose();
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private bool IsDisposed;

    protected override void Dispose(bool disposing)
    {
      if (IsDisposed)
        return;

      if (disposing)
      {
        IsDisposed = true;
        ThreadStop = true;
        // Waits at most about one poll interval of 100 ms, because the loop checks ThreadStop
        // after each sleep; a reconnect from the Connected handler runs on that thread itself.
        if (Thread.CurrentThread != TimerThread)
          TimerThread.Join();

        if (Client.Connected)
        {
          try
          {
            var ns = GetStream();
            ns.Dispose();
          }
          catch (Exception ex)
          {
            FormFunctions.LoggerItemAddEx($"[AdvancedClient.Dispose] Exception: {ex.Message}", LogMessageType.Error);
          }
        }

        EventHanderRemover.ClearEventInvocations(this, "connected");
      }
      
      base.Dispose(disposing);
    }

    private void TimerFunction()
    {
      while (!ThreadStop)
      {
        if (!OldConnection && Client.Connected)
        {
          if (Connected != null)
            Connected();

          // Returning ends the thread, so Connected fires at most once per instance.
          return;
        }

        OldConnection = Client.Connected;
        Thread.Sleep(100);
      }
        
    }
  }
}
