/*
 * Makes sure a swap file is active on hosts other than Windows. If /var/swap/swapfile already
 * exists, it is only switched on. Otherwise the folder is created, and the file is filled with
 * zeros, limited to its owner, formatted as swap and switched on, each step through a bash command
 * run by ShellHelper. Every helper except the folder creation throws when its command gives a
 * nonzero result. Execute catches every exception, so a failed command stops the remaining ones
 * without failing startup.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Norlerex.Pks.Infrastructure.FileSystem;
using Norlerex.Pks.Infrastructure.OperatingSystem.Shell;
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public class EnsureSwapFile : IAsyncStartupStep
    {
        /// <summary>
        /// Size in megabytes: dd writes this many blocks of 1 MiB each, so 512 gives a file of 512
        /// MiB.
        /// </summary>
        private const int SwapFileSize = 512;

        private readonly IFile File;

        public ShellHelper ShellHelper { get; }

        public int StepNumber { get { return 100; } }

        public EnsureSwapFile(ShellHelper shellHelper, IFile file)
        {
            File = file;
            ShellHelper = shellHelper;
        }

        public IApplicationBuilder AppBuilder { get; set; }

        public Task Execute()
        {
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return Task.CompletedTask;
                }

                // An existing file is used as it is; its size and format are not checked before
                // swapon.
                if (SwapFileDoesExist())
                {
                    Console.WriteLine("Swap on");
                    SwapOn();
                    return Task.CompletedTask;
                }

                Console.WriteLine("Generating swap file");

                EnsureVarCacheSwapFolder();

                BitDumpSwapFile();

                ChmodSwapFile();

                MakeSwapFile();

                SwapOn();
            }
            catch
            {
                // ignored
            } 
            return Task.CompletedTask;
        }

        private void EnsureVarCacheSwapFolder()
        {
            // The result is not checked, so mkdir failing because the folder already exists does
            // not stop the later commands.
            ShellHelper.BashCommand("mkdir /var/swap");
        }

        private void BitDumpSwapFile()
        {
            var command = $"dd if=/dev/zero of=/var/swap/swapfile bs=1M count={SwapFileSize}";
            var result = ShellHelper.BashCommand(command);
            if (result != 0)
            {
                throw new InvalidOperationException("Could not execute command: " + command);
            }
        }

        private void ChmodSwapFile()
        {
            // Mode 0600 gives read and write access to the owner only.
            var command = "chmod 0600 /var/swap/swapfile";
            var result = ShellHelper.BashCommand(command);
            if (result != 0)
            {
                throw new InvalidOperationException("Could not execute command: " + command);
            }
        }

        private void MakeSwapFile()
        {
            var command = "mkswap /var/swap/swapfile";
            var result = ShellHelper.BashCommand(command);
            if (result != 0)
            {
                throw new InvalidOperationException("Could not execute command: " + command);
            }
        }

        private bool SwapFileDoesExist()
        {
            return File.Exists("/var/swap/swapfile");
        }

        private void SwapOn()
        {
            var command = "swapon /var/swap/swapfile";
            var result = ShellHelper.BashCommand(command);
            if (result != 0)
            {
                throw new InvalidOperationException("Could not execute command: " + command);
            }
        }
    }
}
