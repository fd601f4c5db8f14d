/*
 * Inactive is 0 and Active is 1, so an unset value reads as Inactive.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model
{
    public enum FbDhcp
    {
        Inactive,
        Active
    }
}
