/*
 * Explicit numbers fix each type's value, so reordering the members leaves the serialized numbers
 * unchanged.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model
{
    public enum FbEthernetType
    {
        FbNoNetworkModule = 0, FbTypeEthercat = 1, FbTypeEthernetIp = 2, FbTypeProfinet = 3
    }
}
