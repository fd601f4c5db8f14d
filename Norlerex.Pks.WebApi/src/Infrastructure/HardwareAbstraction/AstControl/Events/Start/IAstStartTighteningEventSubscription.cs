/*
 * Starts and stops watching for a tightening start; the flag reports a detected start not yet
 * published.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Start
{
    public interface IAstStartTighteningEventSubscription
    {
        void StartMonitorTighteningHasStarted();

        void StopMonitorTighteningHasStarted();

        bool IsDetectedButNotYetPublished { get; }
    }
}
