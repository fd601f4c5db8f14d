/*
 * Contract wrapping the Opc.UaFx OpcServer. It adds node managers and runs Start and Stop, with
 * State, IsStarted and IsAutostart. Addresses come as a read-only list plus a settable Address,
 * with unregister calls. General and security settings change separately or together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Norlerex.Domain.OpcUa.Server.Model;
using Opc.UaFx.Server;

namespace Norlerex.Domain.OpcUa.Server
{
    public interface IOpcServer
    {
        void AddNodeManagers(IEnumerable<OpcNodeManager> nodeManagers);
        OpcServerState State { get; }
        OpcServer Server { get; }
        bool IsAutostart { get; set; }
        bool IsStarted { get; }
        ReadOnlyCollection<Uri> Addresses { get; }
        Uri Address { get; set; }
        void Start();
        void Stop();
        void UnregisterAddress(Uri address);
        void UnRegisterAllAddresses();
        void ChangeGeneralSettings(OpcUaServerGeneralSettings generalSettings);
        void ChangeSecuritySettings(OpcUaServerSecuritySettings securitySettings);
        void ChangeAllSettings(OpcUaServerGeneralSettings generalSettings, OpcUaServerSecuritySettings securitySettings);
    }
}
