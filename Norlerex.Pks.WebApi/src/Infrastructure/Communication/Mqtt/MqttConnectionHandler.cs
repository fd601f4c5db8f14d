/*
 * Applies MQTT settings to the shared client. On a settings-changed event it disconnects, or it
 * reconnects with new settings. When the client connects, it sends the initial data set if the
 * buffer has room. Enabled settings from the event get the current state info and the device
 * serial number added before they drive the disconnect, reconfigure and connect steps. Errors
 * during a refresh are stored in CommunicationMainControl and do not propagate.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Domain.Mqtt.Client;
using Norlerex.Domain.Mqtt.Client.Credentials;
using Norlerex.Domain.Mqtt.Client.Settings;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;
using Norlerex.Pks.WebApi.Domain.Internal.TypePlates.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Events;
using Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt.ConnectionEstablished;

namespace Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt
{
    public class MqttConnectionHandler : IEventConsumer<MqttSettingsChangedEvent>
    {
        private readonly IMqttClient Client;
        private readonly CommunicationMainControl CommunicationMainControl;
        private readonly NewConnectionEstablished NewConnectionEstablished;
        private readonly TypePlateStorage TypePlateStorage;

        public MqttConnectionHandler(
            IMqttClient client,
            CommunicationMainControl mainControl,
            NewConnectionEstablished newConnectionEstablished,
            TypePlateStorage typePlateStorage
        )
        {
            Client = client;
            CommunicationMainControl = mainControl;
            NewConnectionEstablished = newConnectionEstablished;
            TypePlateStorage = typePlateStorage;

            // Every Connected event goes through the buffer check in ClientIsConnected, not only
            // the events that follow RefreshConnection.
            Client.Connected += ClientIsConnected;
        }

        public virtual async Task RefreshConnection(MqttSetting settings)
        {
            try
            {
                await RefreshSettingsInternal(settings);
            }
            catch (Exception e)
            {
                CommunicationMainControl.Log(e);
            }
        }

        private async Task RefreshSettingsInternal(MqttSetting settings)
        {
            // Disabled settings disconnect and restore the default state info, so a later read
            // shows capacity 100 and no error text.
            if (!settings.IsEnabled)
            {
                await Client.Disconnect();
                CommunicationMainControl.ResetStateInfo();
                return;
            }

            var mqttClientSettings = new MqttClientSettings(new Uri(settings.BrokerUrl, UriKind.RelativeOrAbsolute), settings.CockpitCustomerArea,
                settings.SerialNumberOfDevice, settings.EnableSsl, settings.AcceptSelfSignedCertificates,
                settings.BrokerPort);

            // An existing connection is closed before the new broker address and options are
            // applied and Connect is called.
            if (Client.IsConnected)
                await Client.Disconnect();

            Client.ChangeSettingsWithoutDisconnect(mqttClientSettings);

            // The buffer capacity passed to Connect comes from the settings' state info, which
            // HandleEvent sets to the current control state.
            await Client.Connect(new DefaultMqttClientCredentials(settings.Username, settings.Password),
                settings.MqttStateInfo.MaximumBufferSize);
        }

        private void ClientIsConnected(object sender, EventArgs e)
        {
            // The initial data needs at least two free buffer slots. For example, a capacity of
            // 100 with 99 pending leaves 1, so nothing is sent.
            if (GetRemainingBufferSize() >= 2)
                NewConnectionEstablished.SendInitializeData();
        }

        private int GetRemainingBufferSize()
        {
            // Each GetCurrentStateInfo call re-reads the pending count from the client, so the two
            // reads can see different moments.
            return CommunicationMainControl.GetCurrentStateInfo().MaximumBufferSize -
                   CommunicationMainControl.GetCurrentStateInfo().ElementsCurrentlyInBuffer;
        }

        public void HandleEvent(MqttSettingsChangedEvent eventMessage)
        {
            var newSetting = eventMessage.ChangedItem.GetModelFromMqttSettingDb();

            if (newSetting.IsEnabled == false)
            {
                // Wait blocks the calling thread until the disconnect completes. RefreshConnection
                // catches and logs its own exceptions.
                Task task = Task.Run(async () => { await RefreshConnection(newSetting); });
                task.Wait();
            }
            else
            {
                newSetting.MqttStateInfo = CommunicationMainControl.GetCurrentStateInfo();
                newSetting.SerialNumberOfDevice = TypePlateStorage.Get().SerialNumber;
                Task task = Task.Run(async () =>
                {
                    await RefreshConnection(newSetting);
                    // The ready signal reflects whether the connection is up right after the
                    // refresh attempt. SetReadySignal also refreshes the buffer count and the
                    // connection flag.
                    if (CommunicationMainControl.GetCurrentStateInfo().IsConnectionEstablished)
                        CommunicationMainControl.SetReadySignal(true);
                    else
                        CommunicationMainControl.SetReadySignal(false);
                });

                task.Wait();
            }
        }
    }
}
