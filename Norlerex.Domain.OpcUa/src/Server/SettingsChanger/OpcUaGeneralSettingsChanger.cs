using System;
using System.Globalization;
using Norlerex.Domain.OpcUa.Server.Model;

namespace Norlerex.Domain.OpcUa.Server.SettingsChanger
{
    public class OpcUaGeneralSettingsChanger
    {
        public virtual void ChangeGeneralSettingsInternal(OpcUaServerGeneralSettings generalSettings, IOpcServer opcServer)
        {
            // Autostart is set before the server is started again, so it takes effect in this same
            // change.
            opcServer.IsAutostart = generalSettings.AutoStart;
            // Old addresses are dropped so only the new endpoint stays registered.
            opcServer.UnRegisterAllAddresses();
            opcServer.Server.Address = new Uri("opc.tcp://" + generalSettings.IpAddressOrHostname + ":" + generalSettings.Port.ToString(CultureInfo.InvariantCulture), UriKind.Absolute);
        }
    }
}
