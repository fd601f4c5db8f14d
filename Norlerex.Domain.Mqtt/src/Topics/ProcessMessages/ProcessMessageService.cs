/*
 * Publishes a device's process events through an IMqttClient, each to a fixed topic: sequence
 * start and end, new position results, screwdriving results and their additionals, documentation
 * entries, system messages and predictive maintenance data. Every event has a blocking method and
 * an awaitable Async twin on the same topic. With DefaultMqttClient the topic is prefixed with
 * area and device, and nothing is sent while that client is not started.
 */
using System;
using System.Threading.Tasks;

using Norlerex.Domain.Models.Topics.ProcessMessages.DocumentationEntries;
using Norlerex.Domain.Models.Topics.ProcessMessages.ProcessStateMessage;
using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;
using Norlerex.Domain.Models.Topics.ProcessMessages.SystemMessages;
using Norlerex.Domain.Mqtt.Client;
using Norlerex.Domain.Models.Topics.ProcessMessages.Maintenance.Predictive;

namespace Norlerex.Domain.Mqtt.Topics.ProcessMessages
{
    public class ProcessMessageService : IProcessMessagesService
    {
        private readonly IMqttClient MqttClient;

        public ProcessMessageService(IMqttClient client)
        {
            MqttClient = client;
        }

        
        /// <summary>
        /// The three sequence events share the ProcessStateMessage model and differ only by topic,
        /// so subscribers tell them apart by topic alone.
        /// </summary>
        public void SendStartOfSequence(ProcessStateMessage messageData)
        {
            MqttClient.PublishMessage("startofsequence", messageData);
        }

        public void SendEndOfSequence(ProcessStateMessage messageData)
        {
            MqttClient.PublishMessage("endofsequence", messageData);
        }

        public void SendNewPositionResult(ProcessStateMessage messageData)
        {
            MqttClient.PublishMessage("newpositionresult", messageData);
        }

        public void Send(SystemMessage message)
        {
            MqttClient.PublishMessage("systemmessages", message);
        }

        /// <summary>
        /// Blocking overloads like this one wait at most 2 seconds in DefaultMqttClient and do not
        /// report whether sending finished.
        /// </summary>
        public void Send(FinalResult finalResult)
        {
            MqttClient.PublishMessage("screwdrivingresults", finalResult);
        }

        public void Send(DocumentationEntry documentationEntry)
        {
            MqttClient.PublishMessage("documentationentries", documentationEntry);
        }

        /// <summary>
        /// The topic has its own slash, giving for example
        /// 'plant1/devices/d7/maintenance/predictive', which a subscriber can also match with
        /// 'plant1/devices/d7/maintenance/#'.
        /// </summary>
        public void Send(PredictiveMaintenanceDataset predictiveMaintenanceDataset)
        {
            MqttClient.PublishMessage("maintenance/predictive", predictiveMaintenanceDataset);
        }

        public void Send(FinalResultAdditional finalResultAdditional)
        {
            MqttClient.PublishMessage("screwdrivingresultadditionals", finalResultAdditional);
        }

        
        /// <summary>
        /// The Async twins await the publish fully, so the caller can wait for completion and sees
        /// any exception from the client.
        /// </summary>
        public async Task SendStartOfSequenceAsync(ProcessStateMessage messageData)
        {
            await MqttClient.PublishMessageAsync("startofsequence", messageData);
        }

        public async Task SendEndOfSequenceAsync(ProcessStateMessage messageData)
        {
            await MqttClient.PublishMessageAsync("endofsequence", messageData);
        }

        public async Task SendNewPositionResultAsync(ProcessStateMessage messageData)
        {
            await MqttClient.PublishMessageAsync("newpositionresult", messageData);
        }

        public async Task SendAsync(SystemMessage message)
        {
            await MqttClient.PublishMessageAsync("systemmessages", message);
        }

        /// <summary>
        /// Uses the same 'screwdrivingresults' topic as the blocking Send(FinalResult), so
        /// subscribers cannot tell which of the two sent a result.
        /// </summary>
        public async Task SendAsync(FinalResult finalResult)
        {
            await MqttClient.PublishMessageAsync("screwdrivingresults", finalResult);
        }

        public async Task SendAsync(DocumentationEntry documentationEntry)
        {
            await MqttClient.PublishMessageAsync("documentationentries", documentationEntry);
        }

        public async Task SendAsync(PredictiveMaintenanceDataset predictiveMaintenanceDataset)
        {
            await MqttClient.PublishMessageAsync("maintenance/predictive", predictiveMaintenanceDataset);
        }

        public async Task SendAsync(FinalResultAdditional finalResultAdditional)
        {
            await MqttClient.PublishMessageAsync("screwdrivingresultadditionals", finalResultAdditional);
        }
    }
}
