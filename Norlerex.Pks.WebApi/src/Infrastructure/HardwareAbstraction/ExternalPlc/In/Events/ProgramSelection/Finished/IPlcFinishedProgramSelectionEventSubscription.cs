/*
 * Controls monitoring for a finished PLC program selection: start, stop, or restart with a
 * throttle.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.ProgramSelection.Finished
{
    public interface IPlcFinishedProgramSelectionEventSubscription
    {
        void StartMonitor();

        void StopMonitor();

        void ReStartMonitorWithThrottle();
    }
}
