/*
 * Starts and stops waiting for a tool to be picked up.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox.Events
{
    public interface IWaitForToolPickup
    {
        void Start();

        void Stop();
    }
}
