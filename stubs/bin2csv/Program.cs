// Stand-in for bin2csv.exe, the converter of binary FFS graph files to CSV that the DCON server
// starts beside itself (not in the repository). It writes the CSV file named by its second argument
// from the binary file named by its first: the file's byte values, separated by commas. It also
// prints what it was asked and appends it to the file BIN2CSV_LOG names, when set.
using System;
using System.IO;
using System.Linq;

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

        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: bin2csv <binary file> <csv file> [mode]");
            return 1;
        }

        // The server quotes the paths with single quotes; a shell-like argument split (Mono) removes them,
        // Windows leaves them on.
        var binaryFile = args[0].Trim('\'');
        var csvFile = args[1].Trim('\'');
        File.WriteAllText(csvFile, string.Join(",", File.ReadAllBytes(binaryFile).Select(b => b.ToString())) + Environment.NewLine);

        return 0;
    }
}
