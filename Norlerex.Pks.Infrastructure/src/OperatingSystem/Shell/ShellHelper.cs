using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Norlerex.Pks.Infrastructure.OperatingSystem.Shell
{
    public class ShellHelper
    {
        public virtual int BashCommand(string cmd)
        {
            // Only double quotes are escaped, so the command string is run by bash with its other
            // metacharacters still active.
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
            // Output is redirected but not read until after exit, so a command that writes more
            // than the pipe buffer can block here.
            process.WaitForExit();
            return process.ExitCode;
        }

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
            process.WaitForExit();
            // Read only after WaitForExit, so the returned text is whatever the pipe held once the
            // process ended.
            return await process.StandardOutput.ReadToEndAsync();
        }

        /// <summary>
        /// Always returns 0; the exit code of the started process is never observed.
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
            return 0;
        }
    }
}
