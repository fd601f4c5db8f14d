// Stand-in for bin2csv.exe, the converter of binary FFS graph files to CSV that the DCON server
// starts beside itself (not in the repository). It converts nothing: it prints what it was asked
// and appends it to the file BIN2CSV_LOG names, when set.
using System;
using System.IO;

internal static class Program
{
    private static int Main(string[] args)
    {
        var request = "bin2csv " + string.Join(" ", args);
        Console.WriteLine(request);
        var log = Environment.GetEnvironmentVariable("BIN2CSV_LOG");
        if (!string.IsNullOrEmpty(log))
        {
            File.AppendAllText(log, request + Environment.NewLine);
        }

        return 0;
    }
}
