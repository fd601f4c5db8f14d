/*
 * Network module kinds written with an fb prefix; FbNoNetworkModule is 0, so an unset value means
 * no module. FbTypeEthernetIp is written as fbTypeEthernetIP.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus.Model
{
    using System.Runtime.Serialization;

    public enum FbEthernetType
    {
        [EnumMember(Value = "fbNoNetworkModule")]
        FbNoNetworkModule,

        [EnumMember(Value = "fbTypeEthercat")] FbTypeEthercat,

        [EnumMember(Value = "fbTypeEthernetIP")]
        FbTypeEthernetIp,

        [EnumMember(Value = "fbTypeProfinet")] FbTypeProfinet
    }
}
