/*
 * Four kinds of value: text, integer, floating point and enumeration.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public enum DataTypes
    {
        String,
        Int,
        Double,
        Enum,
    }
}
