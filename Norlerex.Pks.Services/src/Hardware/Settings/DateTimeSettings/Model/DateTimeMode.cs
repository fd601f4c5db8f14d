/*
 * Single member Manual, equal to 0, which is the value of any unset field.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings.Model
{
    public enum DateTimeMode
    {
        Manual
    }
}
