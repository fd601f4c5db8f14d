/*
 * Starts and stops monitoring for removal of the PLC program selection.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.ProgramSelection.Removed
{
    public interface IPlcRemovedProgramSelectionEventSubscription
    {
        void StartMonitor();

        void StopMonitor();
    }
}
