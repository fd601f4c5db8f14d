/*
 * Five comparison rules for checking a value against a fixed value.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public enum CrossNodeValidationRule
    {
        GreaterThanValue,
        GreaterOrEqualThanValue,
        LessThanValue,
        LessOrEqualThanValue,
        EqualsValue,
    }
}
