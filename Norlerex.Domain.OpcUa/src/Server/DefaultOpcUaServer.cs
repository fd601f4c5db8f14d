/*
 * Wraps an Opc.UaFx OpcServer and applies general and security settings to it through two
 * replaceable changer objects. Each Change* method records the current server state in
 * OldServerState and stops the server if it was running. The changers then rewrite the address,
 * ACLs and certificates, and the server is started again when it had been running or IsAutostart
 * is set. The changers receive this wrapper as IOpcServer and reach the underlying OpcServer
 * through its Server property. Both constructors subscribe a handler to certificate validation
 * failures.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Norlerex.Domain.OpcUa.Infrastructure;
using Norlerex.Domain.OpcUa.Server.Model;
using Norlerex.Domain.OpcUa.Server.SettingsChanger;
using Opc.UaFx;
using Opc.UaFx.Server;

namespace Norlerex.Domain.OpcUa.Server
{
    public class DefaultOpcUaServer : IOpcServer
    {
        /// <summary>
        /// Server state captured at the start of each Change* call; StopServerIfNeeded and
        /// StartServerIfNeeded both read it, so it must be set before either runs.
        /// </summary>
        private OpcServerState OldServerState;

        /// <summary>
        /// Public setters allow another changer to be swapped in, since the changer methods are
        /// virtual; a null changer makes the matching Change* call throw after the server may
        /// already have been stopped.
        /// </summary>
        public OpcUaSecuritySettingsChanger SecuritySettingsChanger { get; set; }
        public OpcUaGeneralSettingsChanger GeneralSettingsChanger { get; set; }

        public DefaultOpcUaServer()
        {
            OpcUaLicense.SetLicense();
            Server = new OpcServer();
            SecuritySettingsChanger = new OpcUaSecuritySettingsChanger();
            GeneralSettingsChanger = new OpcUaGeneralSettingsChanger();
            // The handler sets Accept to false, so every certificate that fails validation is
            // rejected.
            Server.CertificateValidationFailed += HandleCertificateValidationFailed;
        }

        public DefaultOpcUaServer(IEnumerable<OpcNodeManager> nodeManagers)
        {
            Server = new OpcServer(nodeManagers);
            SecuritySettingsChanger = new OpcUaSecuritySettingsChanger();
            GeneralSettingsChanger = new OpcUaGeneralSettingsChanger();
            Server.CertificateValidationFailed += HandleCertificateValidationFailed;
        }

        /// <summary>
        /// Adds each manager to the server's collection in enumeration order; a null sequence
        /// throws before anything is added.
        /// </summary>
        public void AddNodeManagers(IEnumerable<OpcNodeManager> nodeManagers)
        {
            foreach (var nodeManager in nodeManagers)
            {
                Server.NodeManagers.Add(nodeManager);
            }
        }

        public OpcServerState State => Server.State;
        public OpcServer Server { get; }

        public bool IsAutostart { get; set; }

        public Uri Address
        {
            get => Server.Address;
            set
            {
                Server.Address = value;
            }
        }

        public bool IsStarted => Server.State == Opc.UaFx.Server.OpcServerState.Started;
        public ReadOnlyCollection<Uri> Addresses => Server.Addresses;

        public void Start()
        {
            // A server that is already Started or still Starting is left alone, so repeated calls
            // make no further Server.Start call.
            if (Server.State == Opc.UaFx.Server.OpcServerState.Started || Server.State == Opc.UaFx.Server.OpcServerState.Starting)
            {
                return;
            }

            Server.Start();
        }

        public void Stop()
        {
            Server.Stop();
        }

        public void UnregisterAddress(Uri address)
        {
            Server.UnregisterAddress(address);
        }

        public void UnRegisterAllAddresses()
        {
            // Snapshot into an array, so the loop does not enumerate the collection that
            // UnregisterAddress changes.
            var serverAddresses = Server.Addresses.ToArray();
            foreach (var address in serverAddresses)
            {
                Server.UnregisterAddress(address);
            }
        }

        /// <summary>
        /// General settings are applied before security settings while the server is down, so a
        /// running server restarts only once for both.
        /// </summary>
        public void ChangeAllSettings(OpcUaServerGeneralSettings generalSettings, OpcUaServerSecuritySettings securitySettings)
        {
            OldServerState = Server.State;
            StopServerIfNeeded();
            GeneralSettingsChanger.ChangeGeneralSettingsInternal(generalSettings, this);
            SecuritySettingsChanger.ChangeSecuritySettingsInternal(securitySettings, this);
            StartServerIfNeeded();
        }

        public void ChangeGeneralSettings(OpcUaServerGeneralSettings generalSettings)
        {
            OldServerState = Server.State;
            StopServerIfNeeded();
            GeneralSettingsChanger.ChangeGeneralSettingsInternal(generalSettings, this);
            StartServerIfNeeded();
        }

        public void ChangeSecuritySettings(OpcUaServerSecuritySettings securitySettings)
        {
            OldServerState = Server.State;
            StopServerIfNeeded();
            SecuritySettingsChanger.ChangeSecuritySettingsInternal(securitySettings, this);
            StartServerIfNeeded();
        }

        private static void HandleCertificateValidationFailed(object sender, OpcCertificateValidationFailedEventArgs e)
        {
            e.Accept = false;
        }

        private void StartServerIfNeeded()
        {
            // Example: a stopped server with AutoStart true is started after the change; a started
            // server with AutoStart false is restarted because it had been running.
            if (OldServerState == Opc.UaFx.Server.OpcServerState.Started || IsAutostart)
                Server.Start();
        }

        private void StopServerIfNeeded()
        {
            // Only a Started server is stopped; one that is merely Starting keeps running through
            // the change.
            if (OldServerState == Opc.UaFx.Server.OpcServerState.Started)
                Stop();
        }
    }
}
