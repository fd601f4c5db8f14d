/*
 * Groups modules by kind, with numeric values following the declaration order from zero.
 */
namespace Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model
{
    public enum ActivatableModuleCategory
    {
        Activatable,
        Update,
        Fieldbus,
        Industry40,
        ScrewingProcess,
        OptionalSoftware
    }
}
