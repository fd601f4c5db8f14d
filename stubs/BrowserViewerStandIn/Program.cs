// Stand-in for Norlerex.BrowserViewer.exe, the browser window the DCON server starts from
// Plugins/x86 (not in the repository). It shows nothing: it prints what it was asked, with its
// process id, appends that to the file BROWSER_VIEWER_LOG names, when set, and stays open until
// it is ended, as the window does.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

internal static class Program
{
    private static void Main(string[] args)
    {
        var request = Process.GetCurrentProcess().Id + " Norlerex.BrowserViewer " + string.Join(" ", args);
        Console.WriteLine(request);
        var log = Environment.GetEnvironmentVariable("BROWSER_VIEWER_LOG");
        if (!string.IsNullOrEmpty(log))
        {
            File.AppendAllText(log, request + Environment.NewLine);
        }

        Thread.Sleep(Timeout.Infinite);
    }
}
