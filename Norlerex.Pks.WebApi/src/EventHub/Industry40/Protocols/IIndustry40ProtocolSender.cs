/*
 * Contract for pushing process events to an outbound protocol: sequence start and end, each new
 * position result with its result flag, and additional final screwdriving results, all
 * asynchronous.
 */
using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.EventHub.Industry40.Protocols
{
    public interface IIndustry40ProtocolSender
    {
        Task StartOfSequence(ProcessModel processModel);

        Task EndOfSequence(ProcessModel processModel);

        Task NewPositionResult(ProcessModel processModel, bool wasIo);

        Task FinalResultAdditonal(FinalResultAdditional finalResultAdditional);
    }
}
