/*
 * Values are set explicitly, so reordering the members keeps their numbers.
 */
namespace Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;

public enum ActivatableModuleCategory
{
    Activatable = 0,
    Industry40 = 1,
    ScrewingProcess = 2,
    OptionalSoftware = 3
}
