/*
 * Runs a command string through /bin/bash -c in three ways. BashCommand waits and returns the exit
 * code, BashCommandWithResultOutput waits and returns the standard output, and
 * BashCommandWithoutWaitingForExit returns at once. Each one adds the same double-quote escaping
 * and redirects standard output but not standard error.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Norlerex.Pks.Infrastructure.OperatingSystem.Shell
{
    public class ShellHelper
    {
        public virtual int BashCommand(string cmd)
        {
            // Each double quote gets a backslash, so the command survives being wrapped in double
            // quotes for bash -c, and echo "hi" becomes -c "echo \"hi\"".
            var escapedArgs = cmd.Replace("\"", "\\\"", StringComparison.InvariantCulture);
            var process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    Arguments = $"-c \"{escapedArgs}\"",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                }
            };
            process.Start();
            // Output is redirected and drained before waiting, so the pipe cannot fill and block
            // the command.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // The exit code is the only result and the output read above is discarded, so callers
            // such as NetworkApplySettings test it for nonzero to detect failure.
            return process.ExitCode;
        }

        /// <summary>
        /// Returns what the command printed, with no exit code, so a failing command shows only
        /// through its output.
        /// </summary>
        public async virtual Task<string> BashCommandWithResultOutput(string cmd)
        {
            var escapedArgs = cmd.Replace("\"", "\\\"", StringComparison.InvariantCulture);
            var process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    Arguments = $"-c \"{escapedArgs}\"",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                }
            };
            process.Start();
            // Read fully before WaitForExit, so the pipe is drained while the process runs.
            var output = await process.StandardOutput.ReadToEndAsync();
            process.WaitForExit();
            return output;
        }

        /// <summary>
        /// Starts the command and never waits for it.
        /// </summary>
        public virtual int BashCommandWithoutWaitingForExit(string cmd)
        {
            var escapedArgs = cmd.Replace("\"", "\\\"", StringComparison.InvariantCulture);
            var process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    Arguments = $"-c \"{escapedArgs}\"",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                }
            };
            process.Start();
            // The output is drained in the background, so the pipe cannot fill and block the command.
            _ = process.StandardOutput.ReadToEndAsync();
            // This constant 0 says nothing about whether the command started correctly or will
            // succeed.
            return 0;
        }
    }
}
