/*
 * Handles the end of one screwdriving run in AST mode. When the finished event arrives while this
 * handler is the current state, it records or caches the result and reports it to the Industry40
 * sender. It then asks the IO or NIO helper whether the part is done and moves the process to the
 * release, unlock or next-step state. ProcessModel is the shared state it reads and changes: the
 * step index, the repairing flag, the part release request and the collected single results. The
 * repairing flag it sets after a NIO makes position detection hold to the same step. It also
 * routes the next result through AstLink caching instead of documentation.
 */
using System.Linq;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.WebApi.Domain.Settings.Ast;
using Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage;
using Norlerex.Pks.WebApi.EventHub.Industry40;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.AstLinks;
using Newtonsoft.Json;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.NextStepState
{
    public class NextStep : IStateHandler, IAsyncEventConsumer<AstScrewdrivingFinishedEvent>
    {
        private readonly ProcessModel ProcessModel;
        private readonly IAsyncEventPublisher AsyncEventPublisher;

        private readonly NextStepIoHandling NextStepIoHandling;
        private readonly NextStepNioHandling NextStepNioHandling;
        private readonly IProcessDocumentation ProcessDocumentation;

        private readonly UnlockPartIfNecessary UnlockPartIfNecessary;
        private readonly NextStepStepTypeDecision NextStepStepTypeDecision;

        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly IIndustry40Sender Industry40ConcreteSender;
        private readonly AstLink AstLink;

        public NextStep(ProcessModel processModel, IAsyncEventPublisher asyncEventPublisher,
            NextStepIoHandling nextStepIoHandling,
            NextStepNioHandling nextStepNioHandling
            , IProcessDocumentation processDocumentation, UnlockPartIfNecessary unlockPartIfNecessary,
            NextStepStepTypeDecision nextStepStepTypeDecision,
            ISystemStateEventHub systemStateEventHub
            , AstLink astLink, IIndustry40Sender industry40ConcreteSender
        )
        {
            ProcessModel = processModel;
            AsyncEventPublisher = asyncEventPublisher;
            NextStepIoHandling = nextStepIoHandling;
            NextStepNioHandling = nextStepNioHandling;
            ProcessDocumentation = processDocumentation;
            UnlockPartIfNecessary = unlockPartIfNecessary;
            NextStepStepTypeDecision = nextStepStepTypeDecision;
            SystemStateEventHub = systemStateEventHub;
            AstLink = astLink;
            Industry40ConcreteSender = industry40ConcreteSender;
        }

        /// <summary>
        /// Entering and leaving need no setup; all work happens in HandleEvent.
        /// </summary>
        public Task StateEnter()
        {
            return Task.CompletedTask;
        }


        public Task LeaveState()
        {
            return Task.CompletedTask;
        }

        public virtual async Task HandleEvent(AstScrewdrivingFinishedEvent eventMessage)
        {
            // The event is ignored unless NextStep is the current state of the shared
            // ProcessModel.
            if (!ProcessModel.IsInState(this))
                return;

            var wasIo = false;
            var partFinished = false;

            // A requested part release skips documentation, counting and repair logic and goes
            // straight to saving and unlocking.
            if (ProcessModel.IsPartReleaseRequested)
            {
                await FinishedAndUnlockPart();
                return;
            }

            // A missing WasIo value is treated as NIO, because wasIo stays false.
            if (eventMessage.WasIo.HasValue) wasIo = eventMessage.WasIo.Value;

            SingleProcessResult enrichedSingleProcessResultForAdditionalValues = null;
            // Normal runs add a documented result. During a repair the result is cached through
            // AstLink instead, and the returned result carries its AST data into
            // SendAdditionalFinalValues. The release part of this test is always true here, since
            // a requested release returned above.
            if (ProcessModel.IsRepairingInProgress == false && ProcessModel.IsPartReleaseRequested == false)
            {
                await ProcessDocumentation.AddNewResult(wasIo);
            }
            else
            {
                enrichedSingleProcessResultForAdditionalValues = await AstLink.CacheResults();
            }

            await SendAdditionalFinalValues(enrichedSingleProcessResultForAdditionalValues);
            await Industry40ConcreteSender.NewPositionResult(ProcessModel, wasIo);

            // After an IO outside a repair, the part-finished check runs before the index
            // advances. An IO during a repair leaves partFinished false and the step index
            // unchanged.
            if (wasIo)
            {
                if (!ProcessModel.IsRepairingInProgress)
                {
                    partFinished = NextStepIoHandling
                        .IsPartFinished();
                    ProcessModel.IndexOfCurrentStep++;
                }
            }
            else
            {
                // Every NIO, repair or not, goes to the NIO helper, which either keeps the
                // position for a retry (false) or ends the part as NIO (true).
                partFinished = NextStepNioHandling
                    .IsPartFinished();
            }


            // The repair flag is cleared for every result and set again below only for a NIO that
            // does not end the part.
            ProcessModel.IsRepairingInProgress = false;


            // A NIO that ends the part goes to ReleasePart only when part unlocking on failure is
            // enabled and needs Supervisor or Expert level. Any other level falls through to the
            // normal unlock below.
            if (partFinished && wasIo == false && ProcessModel.IsPartReleaseRequested == false)
            {
                var userLevel = ProcessModel.Sequence.PartUnlockingBehaviour.MinimumUserLevelForPartUnlockingOnFailure;
                if (ProcessModel.Sequence.PartUnlockingBehaviour.IsEnabled
                    && (userLevel == UserGroup.Supervisor || userLevel == UserGroup.Expert))
                {
                    SystemStateEventHub.NewStatusMessage(ProcessState.NextStep,
                        "ProcessReleasePartBySupervisior", true, ProcessModel.IndexOfCurrentStep);
                    await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(ReleasePart)));
                    return;
                }
            }

            // Both an IO that completes all steps and a NIO that ends the part without supervisor
            // release finish here.
            if (partFinished)
            {
                await FinishedAndUnlockPart();
                return;
            }

            //Aufs nächste Teil warten
            if (wasIo == false)
            {
                // This flag makes InPositionDetection check only the current step and makes
                // PositionDetectionAst show its NIO message, so the failed position is redone.
                ProcessModel.IsRepairingInProgress = true;
            }

            // Control passes to NextStepStepTypeDecision with ProcessModel already updated: the
            // index is advanced after an IO and the repair flag is set after a NIO.
            await NextStepStepTypeDecision.ChangeState();
        }

        /// <summary>
        /// Documentation is saved before SingleProcessResults is cleared, so the saved record still
        /// holds this part's results and the next part starts empty. The state change is published
        /// before Start runs, so unlocking and the sensor watch happen under the new state.
        /// </summary>
        private async Task FinishedAndUnlockPart()
        {
            await ProcessDocumentation.Save();
            ProcessModel.SingleProcessResults.Clear();
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(UnlockPartIfNecessary)));

            await UnlockPartIfNecessary.Start();
        }

        /// <summary>
        /// Sends a JSON summary of the last position to the Industry40 sender, but only when the
        /// result has AST data. With no cached result passed in, the last collected result fills
        /// both roles, so the copies below assign its fields to itself. When SingleProcessResults
        /// is empty, nothing is sent.
        /// </summary>
        private async Task SendAdditionalFinalValues(SingleProcessResult alreadyEnrichedSingleProcessResult)
        {
            if (alreadyEnrichedSingleProcessResult == null)
            {
                alreadyEnrichedSingleProcessResult = GetLastSingleProcessResultFromRunningProcessSafe();
            }

            var lastSingleProcessResultFromRunningProcess = GetLastSingleProcessResultFromRunningProcessSafe();

            if (lastSingleProcessResultFromRunningProcess == null)
                return;
            
            // The cached result is stamped with the sequence identifier, IO flag and position of
            // the last collected result before serialization.
            alreadyEnrichedSingleProcessResult.SequenceIdentifier =
                lastSingleProcessResultFromRunningProcess.SequenceIdentifier;
            alreadyEnrichedSingleProcessResult.WasPositionIO = lastSingleProcessResultFromRunningProcess.WasPositionIO;
            alreadyEnrichedSingleProcessResult.Position = lastSingleProcessResultFromRunningProcess.Position;

            // IO is written as the text OK or Not OK, and ProcessContent embeds the whole
            // AstResult object in the JSON.
            var additionalContent = new
            {
                Sequence = alreadyEnrichedSingleProcessResult.SequenceIdentifier.ToString(),
                IO = alreadyEnrichedSingleProcessResult.WasPositionIO ? "OK" : "Not OK",
                Position = alreadyEnrichedSingleProcessResult.Position.ToString(),
                ProcessContent = alreadyEnrichedSingleProcessResult.AstResult
            };

            if (alreadyEnrichedSingleProcessResult.HasAstResult)
            {
                var additionContentSerialized = JsonConvert.SerializeObject(additionalContent);
                var settings = GetAstSettings();
                // The start time comes from the AST result, the address from the current AST
                // settings and the serial number from the part barcode.
                var additionalFinalResult = new FinalResultAdditional()
                {
                    StartedExecutingAt = alreadyEnrichedSingleProcessResult.AstResult.StartedAt,
                    IpAddressOfMasterDevice = settings.RemoteAddress,
                    SerialNumber = ProcessModel.BarcodeOfPart,
                    Content = additionContentSerialized
                };
                await Industry40ConcreteSender.FinalResultAdditonal(additionalFinalResult);
            }
        }

        /// <summary>
        /// Returns the newest collected result, or null when there are none, so callers test for
        /// null instead of hitting the exception that Last throws on an empty sequence.
        /// </summary>
        private SingleProcessResult GetLastSingleProcessResultFromRunningProcessSafe()
        {
            if (ProcessModel.SingleProcessResults.Count > 0)
                // ReSharper disable once PossibleNullReferenceException
                return ProcessModel.SingleProcessResults
                    .ToArray().Last();
            else return null;
        }

        /// <summary>
        /// Virtual so a derived class can replace the static settings lookup.
        /// </summary>
        protected virtual AstSettingDb GetAstSettings()
        {
            return AstSettingServiceDb.GetCurrentSettings();
        }
    }
}
