/*
 * Short-backed codes for fieldbus mode, fieldbus module type and Ethernet module type, matching
 * the I2 fields of FieldBusSettings.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.Structs.Fieldbus
{
    public enum FieldBusMode : short
    {
        FbNone = 0,
        FbFieldBus = 1,
        FbNetwork = 2
    }

    public enum FieldBusFieldBusType : short
    {
        FbNoFieldbusModule = 0,
        FbTypeProfibus = 1
    }

    public enum FieldBusEthernetType : short
    {
        FbNoNetworkModule = 0,
        FbTypeEthercat = 1,
        FbTypeEthernetIp = 2,
        FbTypeProfinet = 3
    }
}
