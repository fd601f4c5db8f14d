/*
 * Declares publishing of process messages: sequence start, sequence end and new position result,
 * which share the ProcessStateMessage type and so are told apart by method name instead of
 * overload, plus system messages, final results with their additional data, documentation entries
 * and predictive maintenance datasets. Each operation comes as a blocking method and a matching
 * Async one returning a Task.
 */
using System.Threading.Tasks;
using Norlerex.Domain.Models.Topics.ProcessMessages.DocumentationEntries;
using Norlerex.Domain.Models.Topics.ProcessMessages.Maintenance.Predictive;
using Norlerex.Domain.Models.Topics.ProcessMessages.ProcessStateMessage;
using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;
using Norlerex.Domain.Models.Topics.ProcessMessages.SystemMessages;

namespace Norlerex.Domain.Mqtt.Topics.ProcessMessages
{
    public interface IProcessMessagesService
    {
        void SendStartOfSequence(ProcessStateMessage messageData);
        void SendEndOfSequence(ProcessStateMessage messageData);
        void SendNewPositionResult(ProcessStateMessage messageData);
        void Send(SystemMessage message);
        void Send(FinalResult finalResult);
        void Send(DocumentationEntry documentationEntry);
        void Send(PredictiveMaintenanceDataset predictiveMaintenanceDataset);
        void Send(FinalResultAdditional finalResultAdditional);

        Task SendStartOfSequenceAsync(ProcessStateMessage messageData);
        Task SendEndOfSequenceAsync(ProcessStateMessage messageData);
        Task SendNewPositionResultAsync(ProcessStateMessage messageData);
        Task SendAsync(SystemMessage message);
        Task SendAsync(FinalResult finalResult);
        Task SendAsync(DocumentationEntry documentationEntry);
        Task SendAsync(PredictiveMaintenanceDataset predictiveMaintenanceDataset);
        Task SendAsync(FinalResultAdditional finalResultAdditional);
    }
}
