/*
 * Declares publishing of a device's system data and of its full set of system messages.
 */
using Norlerex.Domain.Models.Topics.DeviceInformations;

namespace Norlerex.Domain.Mqtt.Topics.DeviceInformations
{
    public interface IDeviceInformationsService
    {
        void SendSystemData(SystemData data);

        void SendAllSystemMessages(AllSystemMessages systemMessages);
    }
}
