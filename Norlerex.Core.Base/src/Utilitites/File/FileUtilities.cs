/*
 * Polls a file until it can be opened for both reading and writing. It retries at a fixed interval
 * and throws TimeoutException once the attempts run out. The arguments are checked before the
 * first attempt.
 */
using System;
using System.IO;
using System.Threading;

namespace Norlerex.Core.Base.Utilitites.File;

public static class FileUtilities
{
    public static void WaitTillFullAccess(string fullFileName, int retries, int waitIntervalInMilliseconds)
    {
        HandleArguments(fullFileName, retries, waitIntervalInMilliseconds);

        // Each pass makes one open attempt. With retries 3 and an interval of 500 ms, there are
        // three attempts. If all fail, the method sleeps about 1.5 s in total, including one sleep
        // after the last failure before the throw.
        var count = retries;
        while (count > 0)
        {
            count--;
            try
            {
                using (var stream = System.IO.File.Open(fullFileName, FileMode.Open, FileAccess.ReadWrite))
                {
                    if (stream is not null)
                    {
                        System.Diagnostics.Trace.WriteLine("Output file " + fullFileName + " ready.");
                        return;
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                // FileNotFoundException derives from IOException, so it has to be caught first. It
                // covers a file that vanishes after the existence check.
                System.Diagnostics.Trace.WriteLine($"Output file {fullFileName} not yet ready ({ex.Message})");
            }
            catch (IOException ex)
            {
                System.Diagnostics.Trace.WriteLine($"Output file {fullFileName} not yet ready ({ex.Message})");
            }
            catch (UnauthorizedAccessException ex)
            {
                System.Diagnostics.Trace.WriteLine($"Output file {fullFileName} not yet ready ({ex.Message})");
            }

            // Reached only after a failed attempt. A successful open returns from inside the using
            // block, which closes the stream first.
            Thread.Sleep(waitIntervalInMilliseconds);
        }

        throw new TimeoutException("File could not be opened with full access.");
    }

    private static void HandleArguments(string fullFileName, int retries, int waitIntervalInMilliseconds)
    {
        if (retries <= 0)
            throw new ArgumentException("Parameter retries must be greater than 0.", "retries");

        if (waitIntervalInMilliseconds <= 0)
            throw new ArgumentException("Parameter waitIntervalInMilliseconds must be greater than 0.", "waitIntervalInMilliseconds");

        // The file has to exist at call time. A missing file fails at once with ArgumentException
        // instead of waiting.
        if (!System.IO.File.Exists(fullFileName))
            throw new ArgumentException("File " + fullFileName + " does not exist.");
    }

}
