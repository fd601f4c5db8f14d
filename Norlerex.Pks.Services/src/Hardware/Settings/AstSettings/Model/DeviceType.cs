/*
 * Three device kinds valued 0 to 2 in declaration order.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model
{
    public enum DeviceType
    {
        Ast11,
        Ast12,
        ComCenterEd
    }
}
