/*
 * Form model for the fieldbus page, mapped both ways to FieldbusSettingDto. AssignFrom copies
 * every field from the DTO regardless of mode. ToFieldbusSetting writes only the device identity
 * fields and the fields that belong to the selected mode and Ethernet type, leaving the rest at
 * their defaults. FillSelectables loads the dropdown lists from enum providers; the constructor
 * leaves them empty, so choices appear only after that call. FieldbusSettingViewModelValidator
 * checks the same mode and type combinations.
 */
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;

namespace Norlerex.Pks.Website.Areas.Settings.Fieldbus
{
    public class FieldbusSettingViewModel
    {
        /// <summary>
        /// Empty lists keep the selectables non-null until FillSelectables replaces them.
        /// </summary>
        public FieldbusSettingViewModel()
        {
            SelectableFieldbusMode = new List<SelectListItem>();
            SelectableFieldbusFieldbusType = new List<SelectListItem>();
            SelectableFieldbusEthernetType = new List<SelectListItem>();
            SelectableDhcp = new List<SelectListItem>();
            SelectableBootp = new List<SelectListItem>();
            ShowAuditButtonInfo = new Mvc.Core.Extensions.HtmlHelper.ModalIconButtonInfo("AuditModalButtonLabel", Mvc.Core.Extensions.HtmlHelper.Model.ButtonType.Info, "", "AuditModal");
        }

        public Mvc.Core.Extensions.HtmlHelper.ModalIconButtonInfo ShowAuditButtonInfo { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(SelectedFieldbusMode))]
        public FieldbusMode SelectedFieldbusMode { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(SelectedFieldbusFieldbusType))]
        public FbFieldbusType SelectedFieldbusFieldbusType { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(SelectedFieldbusEthernetType))]
        public FbEthernetType SelectedFieldbusEthernetType { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(IpAddress))]
        public string IpAddress { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(Subnet))]
        public string Subnet { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(Gateway))]
        public string Gateway { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(Dhcp))]
        public FbDhcp Dhcp { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(Bootp))]
        public FbBootp Bootp { get; set; }

        /// <summary>
        /// Sent only in fieldbus mode; for the Profibus type the validator limits it to 1 through
        /// 125.
        /// </summary>
        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(ProfibusAddress))]
        public int ProfibusAddress { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(ProfibusBaudrate))]
        public int ProfibusBaudrate { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(StationName))]
        public string StationName { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(DeviceType))]
        public string DeviceType { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(OrderNumber))]
        public string OrderNumber { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(StationType))]
        public string StationType { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(DeviceName))]
        public string DeviceName { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(ModbusBaudrate))]
        public int ModbusBaudrate { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(FirmwareVersion))]
        public string FirmwareVersion { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(HardwareVersion))]
        public int HardwareVersion { get; set; }

        [LocalizedDisplayName(nameof(FieldbusSettingViewModel) + nameof(SerialNumber))]
        public long SerialNumber { get; set; }

        /// <summary>
        /// Has no display label; both mapping methods copy it through unchanged.
        /// </summary>
        public int Flags { get; set; }

        public IEnumerable<SelectListItem> SelectableFieldbusMode { get; set; }
        public IEnumerable<SelectListItem> SelectableFieldbusFieldbusType { get; set; }
        public IEnumerable<SelectListItem> SelectableFieldbusEthernetType { get; set; }
        public IEnumerable<SelectListItem> SelectableDhcp { get; set; }
        public IEnumerable<SelectListItem> SelectableBootp { get; set; }

        /// <summary>
        /// Copies all DTO fields, including those the current mode does not use, so values for the
        /// other modes are loaded into the form too.
        /// </summary>
        public void AssignFrom(FieldbusSettingDto fieldbusSetting)
        {
            Bootp = fieldbusSetting.Bootp;
            Dhcp = fieldbusSetting.Dhcp;
            Gateway = fieldbusSetting.Gateway;
            IpAddress = fieldbusSetting.IpAddress;
            ProfibusAddress = fieldbusSetting.ProfibusAddress;
            ProfibusBaudrate = fieldbusSetting.ProfibusBaudrate;
            StationName = fieldbusSetting.StationName;
            DeviceType = fieldbusSetting.DeviceType;
            OrderNumber = fieldbusSetting.OrderNumber;
            StationType = fieldbusSetting.StationType;
            DeviceName = fieldbusSetting.DeviceName;
            ModbusBaudrate = fieldbusSetting.ModbusBaudrate;
            FirmwareVersion = fieldbusSetting.FirmwareVersion;
            HardwareVersion = fieldbusSetting.HardwareVersion;
            SerialNumber = fieldbusSetting.SerialNumber;
            Subnet = fieldbusSetting.Subnet;
            SelectedFieldbusMode = fieldbusSetting.FieldbusMode;
            SelectedFieldbusEthernetType = fieldbusSetting.FieldbusEthernetType;
            SelectedFieldbusFieldbusType = fieldbusSetting.FieldbusFieldbusType;
            Flags = fieldbusSetting.Flags;
        }

        /// <summary>
        /// Starts from a new DTO and copies the identity fields (serial number, firmware and
        /// hardware version, device name) and Flags in every mode; the switch then adds only what
        /// the selected mode uses.
        /// </summary>
        public FieldbusSettingDto ToFieldbusSetting()
        {
            var result = new FieldbusSettingDto();
            result.SerialNumber = SerialNumber;
            result.FirmwareVersion = FirmwareVersion;
            result.HardwareVersion = HardwareVersion;
            result.DeviceName = DeviceName;
            result.Flags = Flags;
            // A mode outside these three cases leaves result.FieldbusMode at its default and
            // copies no mode fields.
            switch (SelectedFieldbusMode)
            {
                // Nothing beyond the identity fields is sent, so any entered addresses are
                // dropped.
                case FieldbusMode.FbNone:
                    result.FieldbusMode = FieldbusMode.FbNone;
                    break;

                // Sends the fieldbus type with the Profibus address and baud rate; the IP and
                // Ethernet fields stay at their defaults.
                case FieldbusMode.FbFieldbus:
                    result.FieldbusMode = FieldbusMode.FbFieldbus;
                    result.FieldbusFieldbusType = SelectedFieldbusFieldbusType;
                    result.ProfibusAddress = ProfibusAddress;
                    result.ProfibusBaudrate = ProfibusBaudrate;

                    break;

                // In network mode the Ethernet type decides which address fields are sent.
                case FieldbusMode.FbNetwork:
                    FillNetwork(result);
                    break;
            }

            return result;
        }

        /// <summary>
        /// FieldbusMode is copied from the selection, which is FbNetwork whenever ToFieldbusSetting
        /// calls this.
        /// </summary>
        private void FillNetwork(FieldbusSettingDto result)
        {
            result.FieldbusMode = SelectedFieldbusMode;

            // An Ethernet type outside these cases leaves FieldbusEthernetType at its default and
            // sends no addresses.
            switch (SelectedFieldbusEthernetType)
            {
                // Sends IP, subnet and gateway with the DHCP and BOOTP choices, but no station
                // data.
                case FbEthernetType.FbTypeEthernetIp:// Ethernet/IP.
                    result.FieldbusEthernetType = FbEthernetType.FbTypeEthernetIp;
                    result.IpAddress = IpAddress;
                    result.Subnet = Subnet;
                    result.Gateway = Gateway;
                    result.Dhcp = Dhcp;
                    result.Bootp = Bootp;
                    break;

                // Sends IP, subnet and gateway with station name, device type, order number and
                // station type, but not DHCP or BOOTP.
                case FbEthernetType.FbTypeProfinet:// Profinet.
                    result.FieldbusEthernetType = FbEthernetType.FbTypeProfinet;
                    result.IpAddress = IpAddress;
                    result.Subnet = Subnet;
                    result.Gateway = Gateway;
                    result.StationName = StationName;
                    result.DeviceType = DeviceType;
                    result.OrderNumber = OrderNumber;
                    result.StationType = StationType;
                    break;

                // EtherCAT carries no addressing fields, and ModbusBaudrate is never copied in
                // any branch.
                case FbEthernetType.FbTypeEthercat:// EtherCAT.
                    result.FieldbusEthernetType = FbEthernetType.FbTypeEthercat;
                    break;
            }
        }

        /// <summary>
        /// Replaces each dropdown list with a new one from its provider without touching the
        /// selected values, so it can run after binding a posted model or after AssignFrom.
        /// </summary>
        public void FillSelectables()
        {
            SelectableBootp = new FbBootpProvider().All();
            SelectableDhcp = new FbDhcpProvider().All();
            SelectableFieldbusMode = new FieldbusModeProvider().All();
            SelectableFieldbusEthernetType = new FbEthernetTypeProvider().All();
            SelectableFieldbusFieldbusType = new FbFieldbusTypeProvider().All();
        }
    }
}
