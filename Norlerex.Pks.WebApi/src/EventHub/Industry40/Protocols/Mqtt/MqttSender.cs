/*
 * Publishes process and system events to an MQTT broker through the injected process-message
 * service. The three sequence methods turn a ProcessModel into a ProcessStateMessage and await the
 * matching send. System messages arrive as events and are sent only while CommunicationMainControl
 * reports room in its buffer. The MQTT setting is a static property shared by all instances: the
 * first constructor loads it from the store, and MqttSettingsChangedEvent replaces it.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Domain.Models.Topics.ProcessMessages.ProcessStateMessage;
using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;
using Norlerex.Domain.Models.Topics.ProcessMessages.SystemMessages;
using Norlerex.Domain.Mqtt.Client;
using Norlerex.Domain.Mqtt.Topics.ProcessMessages;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Events;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Services;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage.Events;
using Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Newtonsoft.Json;

namespace Norlerex.Pks.WebApi.EventHub.Industry40.Protocols.Mqtt
{
    /// <summary>
    ///     Implements the industry40 mqtt sender, which sends industry 40 values to a mqtt server.
    /// </summary>
    public class MqttSender : IIndustry40ProtocolSender, IEventConsumer<SystemMessagesChangedEvent>, IEventConsumer<MqttSettingsChangedEvent>
    {
        private readonly IProcessMessagesService ProcessMessageService;
        private readonly IMqttClient Client;
        private readonly IMqttSettingServiceDb MqttSettingServiceDb;
        private readonly CommunicationMainControl CommunicationMainControl;

        /// <summary>
        /// Static, so every MqttSender reads the same setting. The database is consulted only while
        /// it is still null; after that it changes only by assignment, for example in the
        /// settings-changed handler.
        /// </summary>
        public static MqttSetting MqttSetting { get; set; }
        /// <summary>
        ///     Initializes a new instance of the <see cref="MqttSender" />.
        /// </summary>
        public MqttSender(IProcessMessagesService processMessageService
                         ,IMqttClient client
                         ,IMqttSettingServiceDb mqttSettingServiceDb
                         ,CommunicationMainControl communicationMainControl)
        {
            ProcessMessageService = processMessageService;
            Client = client;
            MqttSettingServiceDb = mqttSettingServiceDb;
            CommunicationMainControl = communicationMainControl;

            // Later instances skip the database read once a setting exists, so a value delivered
            // by HandleEvent is not overwritten by the stored one.
            if (MqttSetting is null)
                MqttSetting = MqttSettingServiceDb.GetMqttSetting().GetModelFromMqttSettingDb();
        }

        /// <inheritdoc />
        public async Task StartOfSequence(ProcessModel processModel)
        {
            ProcessStateMessage payload = GetPayLoadByModel(processModel);
            await ProcessMessageService.SendStartOfSequenceAsync(payload);
        }

        /// <inheritdoc />
        public async Task EndOfSequence(ProcessModel processModel)
        {
            ProcessStateMessage payload = GetPayLoadByModel(processModel);
            await ProcessMessageService.SendEndOfSequenceAsync(payload);
        }


        /// <inheritdoc />
        public async Task NewPositionResult(ProcessModel processModel, bool wasIo)
        {
            ProcessStateMessage payload = GetPayLoadByModel(processModel);
            // Only position results carry WasIo; the start and end payloads leave it unset.
            payload.WasIo = wasIo;
            await ProcessMessageService.SendNewPositionResultAsync(payload);
        }

        /// <summary>
        /// Reads processModel.Sequence.SequenceIdentifier, so a model whose Sequence is null throws
        /// NullReferenceException before anything is sent.
        /// </summary>
        private ProcessStateMessage GetPayLoadByModel(ProcessModel processModel)
        {
            var payload = new ProcessStateMessage();
            payload.BarcodeOfPart = processModel.BarcodeOfPart;
            payload.IndexOfCurrentStep = processModel.IndexOfCurrentStep;
            payload.SequenceIdentifier = processModel.Sequence.SequenceIdentifier;
            return payload;
        }

        private bool ConnectionLost() => Client.IsStarted && !Client.IsConnected;

        private async Task ErrorHandling(ProcessStateMessage payload, Func<ProcessStateMessage, Task> sendMethod)
        {
            ConnectionErrorHandling handlingMode = MqttSetting.ConnectionErrorHandling;

            if(handlingMode != ConnectionErrorHandling.Ignore)
            {
                if(CheckIfBufferIsNotAlreadyFull())
                    await sendMethod(payload);
            }
        }

        /// <summary>
        /// Reads the state info twice and compares the counts. With 9 of a maximum 10 buffered it
        /// returns true, at 10 of 10 it returns false, and with a maximum of 0 it is never true.
        /// </summary>
        private bool CheckIfBufferIsNotAlreadyFull()
            => CommunicationMainControl.GetCurrentStateInfo().ElementsCurrentlyInBuffer
                < CommunicationMainControl.GetCurrentStateInfo().MaximumBufferSize;

        /// <inheritdoc />
        public void HandleEvent(SystemMessagesChangedEvent eventMessage)
        {
            // Copies the changed message's id and time onto the MQTT model, and maps its ErrorCode
            // to MessageCode.
            var systemMessage = new SystemMessage();
            systemMessage.MessageId = eventMessage.ChangedItem.SystemMessageId;
            systemMessage.OccuredOn = eventMessage.ChangedItem.OccuredOn;
            systemMessage.MessageCode = eventMessage.ChangedItem.ErrorCode;

            // When the buffer is full, this event is not sent to MQTT, and the method keeps no
            // copy to send later.
            if (CheckIfBufferIsNotAlreadyFull())
                ProcessMessageService.Send(systemMessage);
        }

        /// <inheritdoc />
        public void HandleEvent(MqttSettingsChangedEvent eventMessage)
        {
            // Replaces the shared static setting, so every instance sees the new values from its
            // next read.
            MqttSetting = eventMessage.ChangedItem.GetModelFromMqttSettingDb();
        }

        /// <inheritdoc />
        public async Task FinalResultAdditonal(FinalResultAdditional finalResultAdditional)
        {
            // Sent directly, without the buffer check that system messages go through.
            await ProcessMessageService.SendAsync(finalResultAdditional);
        }
    }
}
