/*
 * Starts and stops watching the part-present sensor for a removed part.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor.Events.WaitRemove
{
    public interface IPartPresentSensorEventPartRemove
    {
        void Start();

        void Stop();
    }
}
