/*
 * Deactivated is 0, so it is the default value of an unset field.
 */
namespace Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;

public enum ActivationState
{
    Deactivated = 0,
    Activated = 1
}
