/*
 * Explicit values, with 0 for no fieldbus module and 1 for Profibus.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model
{
    public enum FbFieldbusType
    {
        FbNoFieldbusModule = 0,
        FbTypeProfibus = 1
    }
}
