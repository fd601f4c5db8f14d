/*
 * Keeps one MqttStateInfo snapshot of the MQTT client's health: the last error text, the ready
 * flag, the buffer capacity, and the pending message count and connection flag. Connect,
 * failed-connect and disconnect events from the client set the error text and then re-read the
 * live values from the client. Callers read the snapshot through GetCurrentStateInfo, which
 * refreshes it first. ResetStateInfo replaces the object, so a reference obtained earlier keeps
 * its old values.
 */
using Norlerex.Domain.Mqtt.Client;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;

namespace Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt
{
    public class CommunicationMainControl
    {
        private readonly IMqttClient MqttClient;

        public MqttStateInfo StateInfo { get; private set; }

        public CommunicationMainControl(IMqttClient mqttClient)
        {
            StateInfo = new MqttStateInfo();
            MqttClient = mqttClient;
            mqttClient.Connected += MqttClientOnConnected;
            mqttClient.ConnectingFailed += MqttClientOnConnectingFailed;
            mqttClient.Disconnected += MqttClientOnDisconnected;

            // ResetStateInfo also restores a capacity of 100. MqttConnectionHandler subtracts the
            // buffered elements from this capacity to decide whether the startup data fits.
            StateInfo.MaximumBufferSize = 100; //default value
        }

        public virtual void Log(System.Exception exception)
        {
            StateInfo.ErrorText = exception.ToString();
        }

        public virtual void ResetStateInfo()
        {
            StateInfo = new MqttStateInfo();
            StateInfo.MaximumBufferSize = 100; // default value by specification
        }

        public virtual void SetReadySignal(bool value)
        {
            StateInfo.IsReady = value;
            SetStateInfoElementsCurrentlyInBufferAndIsConnectionEstablished();
        }

        public virtual MqttStateInfo GetCurrentStateInfo()
        {
            SetStateInfoElementsCurrentlyInBufferAndIsConnectionEstablished();

            return StateInfo;
        }

        private void MqttClientOnDisconnected(object sender, System.EventArgs e)
        {
            StateInfo.ErrorText = string.Empty;
            SetStateInfoElementsCurrentlyInBufferAndIsConnectionEstablished();
        }

        private void MqttClientOnConnected(object sender, System.EventArgs e)
        {
            StateInfo.ErrorText = string.Empty;
            SetStateInfoElementsCurrentlyInBufferAndIsConnectionEstablished();
        }

        private void MqttClientOnConnectingFailed(object sender, MqttFailedEventArgs e)
        {
            StateInfo.ErrorText = e.Exception.ToString();
            SetStateInfoElementsCurrentlyInBufferAndIsConnectionEstablished();
        }

        private void SetStateInfoElementsCurrentlyInBufferAndIsConnectionEstablished()
        {
            // The pending count and connection flag are not cached between calls; every event,
            // ready-signal change and state read copies them fresh from the client.
            StateInfo.ElementsCurrentlyInBuffer = MqttClient.PendingApplicationMessagesCount;
            StateInfo.IsConnectionEstablished = MqttClient.IsConnected;
        }
    }
}
