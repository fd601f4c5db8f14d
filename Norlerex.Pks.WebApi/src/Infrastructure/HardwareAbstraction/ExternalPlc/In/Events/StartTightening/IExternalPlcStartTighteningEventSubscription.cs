/*
 * Starts and stops watching for a PLC tightening start; the flag marks a detection not yet
 * published.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.StartTightening
{
    public interface IExternalPlcStartTighteningEventSubscription
    {
        void StartMonitoring();

        void StopMonitoring();

        bool IsDetectedButNotYetPublished { get; }
    }
}
