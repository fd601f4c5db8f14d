/*
 * SequenceController is 0 and the default, ExternalController is 1 and Fieldbus is 2.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model
{
    public enum OperatingMode
    {
        SequenceController,
        ExternalController,
        Fieldbus
    }
}
