using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Pks.WebApi.EventHub.Industry40.Protocols;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.EventHub.Industry40
{
    /// <summary>
    ///     Implements the industry 40 sender.
    /// </summary>
    public class Industry40ConcreteSender : IIndustry40Sender, IIndustry40ProtocolSender
    {
        private readonly ISystemMessageServiceDb SystemMessageServiceDb;
        /// <summary>
        ///     Initializes a new instance of the <see cref="Industry40ConcreteSender" />.
        /// </summary>
        /// <param name="concreteSenders">Implementations of all the industry 40 protocol senders.</param>
        /// <param name="systemMessageServiceDb">For inserting internal database errors.</param>
        public Industry40ConcreteSender(IEnumerable<IIndustry40ProtocolSender> concreteSenders,
                ISystemMessageServiceDb systemMessageServiceDb)
        {
            SystemMessageServiceDb = systemMessageServiceDb;
            ConcreteSenders = concreteSenders;
        }

        private readonly IEnumerable<IIndustry40ProtocolSender> ConcreteSenders;

        /// <summary>
        ///     It notifies all industry 40 protocols about a start of a screwing sequence.
        /// </summary>
        /// <param name="processModel">currently used process model.</param>
        public async Task StartOfSequence(ProcessModel processModel)
        {
            foreach(IIndustry40ProtocolSender currentSender in ConcreteSenders)
            {
                try
                {
                    await currentSender.StartOfSequence(processModel);
                }
                catch(Exception e)
                {
                    SystemMessageServiceDb.Insert(PossibleSystemMessageDbCreater.ForDebug(e));
                }
            }
        }

        /// <summary>
        ///     It notifies all industry 40 protocols about an end of a screwing sequence.
        /// </summary>
        /// <param name="processModel">currently used process model.</param>
        public async Task EndOfSequence(ProcessModel processModel)
        {
            foreach(IIndustry40ProtocolSender currentSender in ConcreteSenders)
            {
                try
                {
                    await currentSender.EndOfSequence(processModel);
                }
                catch(Exception e)
                {
                    SystemMessageServiceDb.Insert(PossibleSystemMessageDbCreater.ForDebug(e));
                }
            }
        }

        /// <summary>
        ///     It notifies all industry 40 protocols about a new result of a single position.
        /// </summary>
        /// <param name="processModel"> currently used process model. </param>
        /// <param name="wasIo"> content of the new result. </param>
        public async Task NewPositionResult(ProcessModel processModel, bool wasIo)
        {
            foreach(IIndustry40ProtocolSender currentSender in ConcreteSenders)
            {
                try
                {
                    await currentSender.NewPositionResult(processModel, wasIo);
                }
                catch(Exception e)
                {
                    SystemMessageServiceDb.Insert(PossibleSystemMessageDbCreater.ForDebug(e));
                }
            }
        }

        /// <inheritdoc />
        public async Task FinalResultAdditonal(FinalResultAdditional finalResultAdditional)
        {
            foreach(IIndustry40ProtocolSender currentSender in ConcreteSenders)
            {
                try
                {
                    await currentSender.FinalResultAdditonal(finalResultAdditional);
                }
                catch(Exception e)
                {
                    SystemMessageServiceDb.Insert(PossibleSystemMessageDbCreater.ForDebug(e));
                }
            }
        }
    }
}
