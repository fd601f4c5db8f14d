/*
 * Startup step that, when MQTT is enabled in the stored settings, refreshes the MQTT connection in
 * the background and sets the ready signal from the result. It then starts an endless background
 * loop that sends an is-alive message every 30 seconds. Both background tasks are started with
 * Task.Run and not awaited, so Execute finishes before any connection is made. Errors in the
 * synchronous part are logged through CommunicationMainControl and the console and are not
 * rethrown.
 */
using Norlerex.Domain.Models.Topics.ClientStatusInformation;
using Norlerex.Domain.Mqtt.Topics.ClientStatusInformation;
using Norlerex.Pks.WebApi.Domain.Internal.TypePlates.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Services;
using Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;
using Microsoft.AspNetCore.Builder;
using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
  public class StartMqttClientCommunication : IAsyncStartupStep
  {
        public IApplicationBuilder AppBuilder { get; set; }

        public int StepNumber => 400;

        /// <summary>
        /// Pause between is-alive attempts in the loop of SendIsAliveMessage.
        /// </summary>
        private readonly int IntervalInSeconds = 30;

        private readonly IMqttSettingServiceDb MqttSettingsServiceDb;

        private readonly TypePlateStorage TypePlateStorage;

        private readonly CommunicationMainControl CommunicationMainControl;

        private readonly MqttConnectionHandler MqttConnectionHandler;

        private readonly IClientStatusInformationService ClientStatusInformationService;

        public StartMqttClientCommunication(CommunicationMainControl communicationMainControl, MqttConnectionHandler mqttConnectionHandler, IMqttSettingServiceDb mqttSettingServiceDb, TypePlateStorage typePlateStorage, IClientStatusInformationService clientStatusInformationService)
        {
            MqttSettingsServiceDb = mqttSettingServiceDb;
            TypePlateStorage = typePlateStorage;
            CommunicationMainControl = communicationMainControl;
            MqttConnectionHandler = mqttConnectionHandler;
            ClientStatusInformationService = clientStatusInformationService;
        }

        public Task Execute()
        {
            IsAliveContent IsAliveContent;
            // This is for not-failing if something goes wrong here. Logging should stay.
            try
            {
                var currentSettings = MqttSettingsServiceDb.GetMqttSetting().GetModelFromMqttSettingDb();

                // The device serial number from the type plate identifies this device in every
                // is-alive message.
                IsAliveContent = new IsAliveContent
                {
                    DeviceId = TypePlateStorage.Get().SerialNumber
                };

                if (currentSettings.IsEnabled)
                {
                    currentSettings.SerialNumberOfDevice = TypePlateStorage.Get().SerialNumber;

                    // The settings carry the current state info into RefreshConnection.
                    currentSettings.MqttStateInfo = CommunicationMainControl.GetCurrentStateInfo();
                    Task.Run(async () =>
                    {
                        await MqttConnectionHandler.RefreshConnection(currentSettings);
                        // The ready signal follows the connection state after the refresh: true if
                        // a connection was established, false otherwise.
                        if (CommunicationMainControl.GetCurrentStateInfo().IsConnectionEstablished)
                            CommunicationMainControl.SetReadySignal(true);
                        else CommunicationMainControl.SetReadySignal(false);
                    }
                    );
                }
                // Reached whether or not MQTT is enabled, but only if reading the settings and the
                // type plate did not throw.
                SendIsAliveMessage(IsAliveContent);
            }
            catch (Exception ex)
            {
                CommunicationMainControl.Log(ex);
                Console.WriteLine("Exception during startup: ");
                Console.WriteLine(ex);
            }
            return Task.CompletedTask;
        }


        private void SendIsAliveMessage(IsAliveContent isAliveContent)
        {
            Task.Run(async () =>
            {
                while (true)
                {
                    // A message is sent only when connected and the buffer has room. With a
                    // maximum of 5, a buffer holding 4 sends, while one holding 5 skips this
                    // round.
                    if (CommunicationMainControl.GetCurrentStateInfo().IsConnectionEstablished && CommunicationMainControl.GetCurrentStateInfo().ElementsCurrentlyInBuffer < CommunicationMainControl.GetCurrentStateInfo().MaximumBufferSize)
                        ClientStatusInformationService.SendIsAliveInformation(isAliveContent);
                    // The loop has no exit condition, so it keeps running for the life of the
                    // process.
                    await Task.Delay(TimeSpan.FromSeconds(IntervalInSeconds));
                }
            });
        }
    }
}
