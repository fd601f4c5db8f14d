/*
 * Returns the device's current network settings and accepts a new static IPv4 configuration. A
 * POST is first audited against the current settings and is rejected on Windows. Otherwise it is
 * answered with Ok at once, while a background task applies the address. Only if that succeeds
 * does the task rewrite the interfaces file and restart networking.
 */
using Norlerex.Pks.Infrastructure.OperatingSystem.Network;
using Norlerex.Pks.Infrastructure.OperatingSystem.Shell;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.Network;
using Norlerex.Pks.WebApi.Infrastructure.Validation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Domain.Settings.Network
{
    [ApiController]
    [Route("/api/v1.0/settings/network")]
    public sealed class NetworkController : ControllerBase
    {
        readonly IApiAuditingService AuditingService;
        private readonly ShellHelper ShellHelper;
        public NetworkController(IApiAuditingService auditingService,ShellHelper shellHelper)
        {
            this.AuditingService = auditingService;
            this.ShellHelper = shellHelper;
        }

        [HttpGet]
        public IActionResult Get()
        {
            var settings = new CurrentNetworkSettings().GetCurrentSettings();
            return Ok(settings);
        }

        /// <summary>
        /// The audit runs before the platform check, so a request that Windows rejects is still
        /// recorded.
        /// </summary>
        [HttpPost]
        public IActionResult Post(NetworkSettingStatic model)
        {
            var deviceSettings = new CurrentNetworkSettings().GetCurrentSettings();
            AuditingService.AuditChanges(deviceSettings, model);

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return BadRequest(InvalidRequest.IsInvalid("Windows is not supported"));
            }

            Task.Run(() =>
            {
                // This pause runs on the background task, so the Ok result below goes back to the
                // client without waiting for the pause or the change.
                Thread.Sleep(400);
                var networkChanged = NetworkApplySettings.ApplyStaticIpAddressNow(model.IpAddress, model.Subnet, model.Gateway, model.Dns);
                // When applying fails, the file is left as it was, and the client, which has
                // already received Ok, is not told.
                if (!networkChanged)
                {
                    return;
                }

                WriteInitFile(model);
            });

            return Ok();
        }

        private void WriteInitFile(NetworkSettingStatic model)
        {
            var interfacesFileContent = "auto lo" + Environment.NewLine +
                    "iface lo inet loopback" + Environment.NewLine +
                    "auto eth0" + Environment.NewLine +
                    "iface eth0 inet static" + Environment.NewLine +
                    "     address " + model.IpAddress + Environment.NewLine +
                    "     netmask " + model.Subnet + Environment.NewLine +
                    "     gateway " + model.Gateway + Environment.NewLine;
            System.IO.File.WriteAllText("/etc/network/interfaces", interfacesFileContent);
            // Restarting networking makes the system load the file just written.
            this.ShellHelper.BashCommand("systemctl restart networking");
        }
    }
}
