/*
 * FbNone is 0 and the default, FbFieldbus is 1 and FbNetwork is 2, by order.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model
{
    public enum FieldbusMode
    {
        FbNone,
        FbFieldbus,
        FbNetwork
    }
}
