/*
 * Holds the values of the network settings form (the addressing mode, plus the IP address, subnet,
 * gateway and DNS as strings) and converts them into a NetworkSetting for saving through
 * ToNetworkSetting. The constructor gives every instance an empty option list and the audit modal
 * button, so the view has both before anything else is set.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Rendering;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;

namespace Norlerex.Pks.Website.Areas.Settings.Network
{
    public sealed class NetworkViewModel
    {
        public NetworkViewModel()
        {
            // Starts empty so the view never gets a null list; nothing in this class adds options
            // to it.
            SelectableAssignNetworkConfigBy = new List<SelectListItem>();
            ShowAuditButtonInfo = new ModalIconButtonInfo(
                "AuditModalButtonLabel",
                ButtonType.Info, "",
                "AuditModal"
            );
        }

        /// <summary>
        /// Gates the chosen mode in ToNetworkSetting, because SelectedAssignNetworkConfigBy is kept
        /// only when this is true.
        /// </summary>
        public bool DhcpAvailable { get; set; }

        public ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        [LocalizedDisplayName("NetworkViewModelSelectedAssignNetworkConfigBy")]
        public AssignNetworkConfig SelectedAssignNetworkConfigBy { get; set; }

        [LocalizedDisplayName("NetworkViewModelIpAddress")]
        public string IpAddress { get; set; }

        [LocalizedDisplayName("NetworkViewModelSubnet")]
        public string Subnet { get; set; }

        [LocalizedDisplayName("NetworkViewModelGateway")]
        public string Gateway { get; set; }

        [LocalizedDisplayName("NetworkViewModelDns")]
        public string Dns { get; set; }

        public IEnumerable<SelectListItem> SelectableAssignNetworkConfigBy { get; set; }

        /// <summary>
        /// Always builds a static setting, even for automatic addressing, so the address fields are
        /// sent in every case.
        /// </summary>
        public NetworkSetting ToNetworkSetting()
        {
            // With DhcpAvailable false, a posted automatic choice is still saved as Manual; with
            // it true, the selection passes through unchanged.
            return new NetworkSettingStatic()
            {
                DhcpAvailable = DhcpAvailable,
                AssignNetworkConfigBy = DhcpAvailable ? SelectedAssignNetworkConfigBy : AssignNetworkConfig.Manual,
                Dns = Dns,
                IpAddress = IpAddress,
                Subnet = Subnet,
                Gateway = Gateway
            };
        }
    }
}
