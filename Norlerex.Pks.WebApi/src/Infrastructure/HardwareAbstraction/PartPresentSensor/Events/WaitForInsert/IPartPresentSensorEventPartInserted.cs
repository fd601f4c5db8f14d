/*
 * Starts and stops watching the part-present sensor for an inserted part.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor.Events.WaitForInsert
{
    public interface IPartPresentSensorEventPartInserted
    {
        void Start();

        void Stop();
    }
}
