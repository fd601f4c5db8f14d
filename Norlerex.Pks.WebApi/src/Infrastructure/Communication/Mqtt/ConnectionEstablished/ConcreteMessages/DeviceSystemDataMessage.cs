/*
 * Gathers the device's identity, meaning its type plate serial number, configured device name,
 * fixed device type, software version and current IP, into one SystemData and passes it to the
 * device informations service. Send collects and sends in one call, and no state is kept between
 * calls.
 */
using Norlerex.Domain.Models.Topics.DeviceInformations;
using Norlerex.Domain.Mqtt.Topics.DeviceInformations;
using Norlerex.Pks.Services;
using Norlerex.Pks.WebApi.Domain.Internal.TypePlates.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.Network;

namespace Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt.ConnectionEstablished.ConcreteMessages
{
    /// <summary>
    /// Initial message with step 1: identifies the device to the broker.
    /// </summary>
    public class DeviceSystemDataMessage : IConcreteMessage
    {
        private readonly IDeviceInformationsService MqttDeviceInformationsService;
        private readonly IGeneralSettingsServiceDb GeneralSettingsServiceDb;
        private readonly TypePlateStorage TypePlateStorage;

        public DeviceSystemDataMessage(
            IGeneralSettingsServiceDb generalSettings,
            IDeviceInformationsService mqttDeviceInformationsService,
            TypePlateStorage typePlateStorage)
        {
            MqttDeviceInformationsService = mqttDeviceInformationsService;
            GeneralSettingsServiceDb = generalSettings;
            TypePlateStorage = typePlateStorage;
        }

        public virtual void Send()
        {
            // The data is read fresh on every Send, so a renamed device or a changed IP shows up
            // the next time this message is sent.
            SystemData data = CollectData();
            MqttDeviceInformationsService.SendSystemData(data);
        }

        private SystemData CollectData()
        {
            // A new SystemData is built for each send, so no values carry over from an earlier
            // call.
            var systemData = new SystemData();

            var generalSetting = GeneralSettingsServiceDb.GetGeneralSetting();

            // When no network settings are available, the IP is sent as "unknown".
            var networkSettings = new CurrentNetworkSettings().GetCurrentSettings();

            systemData.SerialNumber = TypePlateStorage.Get().SerialNumber;
            systemData.DeviceName = generalSetting.DeviceName;
            // The device type is fixed; the same constant is used by MapRestApiToMqtt.
            systemData.DeviceType = KnownDeviceType.Pks;
            systemData.SoftwareVersion = SoftwareVersionInfo.VersionNumber;
            systemData.IpAdress = networkSettings?.IpAddress ?? "unknown";
            return systemData;
        }

        /// <summary>
        /// Step 1 is one lower than the step 2 of AllPossibleSystemMessagesMessage.
        /// </summary>
        public int Step => 1;
    }
}
