/*
 * Runs shell commands through /bin/bash -c in three ways: waiting for the exit code, waiting and
 * collecting the standard output, or starting the command without waiting. Each method builds the
 * same ProcessStartInfo, wraps the command in double quotes after escaping the double quotes
 * inside it, and redirects only standard output. The methods share no state, and each call starts
 * its own process.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Norlerex.Smart.Infrastructure.OperatingSystem.Shell
{
    public class ShellHelper
    {
        /// <summary>
        /// Runs the command through bash -c, blocks until it exits and returns the exit code;
        /// stdout is redirected, read to the end and discarded.
        /// </summary>
        public virtual int BashCommand(string cmd)
        {
            // Example: echo "hi" becomes -c "echo \"hi\"", so bash gets back the inner quotes
            // inside the quoted argument.
            string escapedArgs = cmd.Replace("\"", "\\\"", StringComparison.InvariantCulture);

            var process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    Arguments = "-c \"" + escapedArgs + "\"",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            process.Start();
            // The output is read to the end before WaitForExit, so a full output pipe cannot block
            // the child while the caller waits.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            return process.ExitCode;
        }

        public virtual async Task<string> BashCommandWithResultOutput(string cmd)
        {
            string escapedArgs = cmd.Replace("\"", "\\\"", StringComparison.InvariantCulture);

            var process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    Arguments = "-c \"" + escapedArgs + "\"",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            process.Start();
            // The exit code is not checked, so a failing command still returns whatever it
            // printed.
            var output = await process.StandardOutput.ReadToEndAsync();
            process.WaitForExit();

            return output;
        }

        public virtual int BashCommandWithoutWaitingForExit(string cmd)
        {
            string escapedArgs = cmd.Replace("\"", "\\\"", StringComparison.InvariantCulture);

            var process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    Arguments = "-c \"" + escapedArgs + "\"",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            process.Start();
            // The output is drained in the background, so the pipe cannot fill and block the command.
            _ = process.StandardOutput.ReadToEndAsync();

            // The result is always 0; the command's own exit code is never read.
            return 0;
        }
    }
}
