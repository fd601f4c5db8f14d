/*
 * The explicit values 0 and 1 keep the numbers fixed, and ActivatableModule.IsLicenced tests for
 * Activated.
 */
namespace Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model
{
    public enum ActivationState
    {
        Deactivated = 0,
        Activated = 1
    }
}
