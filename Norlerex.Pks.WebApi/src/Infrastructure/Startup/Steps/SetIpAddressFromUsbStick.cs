/*
 * At startup, applies a temporary static network configuration from a text file on a USB stick.
 * When /dev/sda1 exists, it is mounted on /mnt, the override file is read, its values go to
 * NetworkApplySettings.ApplyStaticIpAddressNow, and the device is unmounted. Execute catches every
 * exception, so a missing or malformed file leaves the network settings as they were and startup
 * goes on.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Norlerex.Pks.Infrastructure.OperatingSystem.Network;
using Norlerex.Pks.Infrastructure.OperatingSystem.Shell;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public class SetIpAddressFromUsbStick : IAsyncStartupStep
    {
        /// <summary>
        /// This path can be read only while /dev/sda1 is mounted on /mnt.
        /// </summary>
        private const string IpFileName = "/mnt/OverrideNetworkSettingsPKS.txt";
        
        private readonly IServiceProvider ServiceProvider;

        public int StepNumber { get { return 10; } }

        public IApplicationBuilder AppBuilder { get; set; }

        public SetIpAddressFromUsbStick(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public async Task Execute()
        {
            try
            {
                var shellHelper = (ShellHelper) ServiceProvider.GetService(typeof(ShellHelper));

                await SaveExceute(shellHelper);
            }
            catch
            {
               // ignored
            }
        }

        private static async Task SaveExceute(ShellHelper shellHelper)
        {
            if (!File.Exists("/dev/sda1"))
            {
                return;
            }

            shellHelper.BashCommand("mount /dev/sda1 /mnt");
            await SetNewTemporaryIpAddressFromFile(IpFileName);
            shellHelper.BashCommand("mount /dev/sda1 /mnt");
            shellHelper.BashCommand("umount /dev/sda1");
        }

        /// <summary>
        /// Expects at least three lines of the form key=value, read in the order address, subnet,
        /// gateway. Only the text between the first and the second equals sign is used, so "k=v"
        /// and "k=v=w" both give "v". A line without an equals sign, or fewer than three lines,
        /// throws.
        /// </summary>
        private static async Task SetNewTemporaryIpAddressFromFile(string filePath)
        {
            await using var fileStream = File.OpenRead(filePath);
            using var reader = new StreamReader(fileStream);

            var line = await reader.ReadLineAsync();
            var ipAddress = line.Split("=")[1];

            line = await reader.ReadLineAsync();
            var subnet = line.Split("=")[1];

            line = await reader.ReadLineAsync();
            var gateway = line.Split("=")[1];

            NetworkApplySettings.ApplyStaticIpAddressNow(ipAddress, subnet, gateway, string.Empty);
        }

    }
}
