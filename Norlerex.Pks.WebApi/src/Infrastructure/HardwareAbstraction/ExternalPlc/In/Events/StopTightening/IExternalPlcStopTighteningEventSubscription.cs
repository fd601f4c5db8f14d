/*
 * Starts and stops monitoring for a tightening stop signalled by the external PLC.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.StopTightening
{
    public interface IExternalPlcStopTighteningEventSubscription
    {
        void StartMonitoring();

        void StopMonitoring();
    }
}
