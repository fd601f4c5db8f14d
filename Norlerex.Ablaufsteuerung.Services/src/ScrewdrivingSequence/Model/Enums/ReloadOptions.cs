/*
 * Three reload choices; Always is 0, so an unset value means Always.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums
{
    public enum ReloadOptions
    {
        Always,
        Never,
        OnlyOk,
    }
}
