/*
 * Starts and stops monitoring for the end of a tightening cycle.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished
{
    public interface IAstFinishedEventSubscription
    {
        void StartMonitorTighteningFinishing();

        void StopMonitorTightening();
    }
}
