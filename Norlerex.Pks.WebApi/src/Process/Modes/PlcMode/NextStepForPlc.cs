/*
 * Decides where the PLC sequence goes after a tightening result has been recorded. The class does
 * not implement the event-consumer interface; ProcessingResultsForPlc calls HandleEvent directly
 * after making this the current state. Each result is sent to the Industry40 sender and added to
 * the process documentation. If the result is OK and NextStepIoHandling reports the part finished,
 * the documentation is saved, end of sequence is reported, the PLC part-done output is raised and
 * the process moves to PartFinishedWaitForProgramGoToLow. Otherwise the process goes back to
 * position detection and the current position is republished.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.EventHub.Industry40;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.Out;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.StopTightening;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.NextStepState;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;

namespace Norlerex.Pks.WebApi.Process.Modes.PlcMode
{
    public class NextStepForPlc : IStateHandler
    {
        private readonly ProcessModel ProcessModel;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly NextStepIoHandling NextStepIoHandling;
        private readonly IPositionDetection PositionDetection;
        private readonly IProcessDocumentation ProcessDocumentation;
        private readonly IExternalPlcOutput OutputPlc;
        private readonly IIndustry40Sender Industry40ConcreteSender;

        public NextStepForPlc(ProcessModel processModel,
            IAsyncEventPublisher asyncEventPublisher,
            ISystemStateEventHub systemStateEventHub, 
            NextStepIoHandling nextStepIoHandling,
            IPositionDetection positionDetection,
            IProcessDocumentation processDocumentation,
            IExternalPlcOutput outputPlc, 
            IIndustry40Sender industry40ConcreteSender)
        {
            ProcessModel = processModel;
            AsyncEventPublisher = asyncEventPublisher;
            SystemStateEventHub = systemStateEventHub;
            NextStepIoHandling = nextStepIoHandling;
            PositionDetection = positionDetection;
            ProcessDocumentation = processDocumentation;
            OutputPlc = outputPlc;
            Industry40ConcreteSender = industry40ConcreteSender;
        }

        public Task StateEnter() { SystemStateEventHub.NewStatusMessage(ProcessState.NextStep, "ProcessNextStep", false, ProcessModel.IndexOfCurrentStep); return Task.CompletedTask; }

        public Task LeaveState() { return Task.CompletedTask; }

        public virtual async Task HandleEvent(ExternalPlcStopEvent eventMessage)
        {
            if (!ProcessModel.IsInState(this)) { return; }
            bool wasIo = eventMessage.WasIo;
            // The result is reported and documented before any branching, so every stop event, OK
            // or not, is recorded against the step index as it stands before any increment.
            await Industry40ConcreteSender.NewPositionResult(ProcessModel, wasIo);
            await ProcessDocumentation.AddNewResult(wasIo);

            if (wasIo && NextStepIoHandling.IsPartFinished())
            {
                await FinishedAndWaitForProgramGetToLow();
                return;
            }

            // Only an OK result advances the step; after a not-OK result the index stays, so the
            // same step is targeted again. Example: index 2 with an OK result and the part not
            // finished becomes 3; with a not-OK result it stays 2.
            if (wasIo)
            {
                ProcessModel.IndexOfCurrentStep++;
            }

            // The state change comes first because PositionDetectionForPlc ignores positions
            // unless it is current. Republishing the current position lets detection check it at
            // once instead of waiting for the tool to move.
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(PositionDetectionForPlc)));
            await AsyncEventPublisher.Publish(new NewPosition(){WorldPosition = PositionDetection.CurrentPosition});
        }

        /// <summary>
        /// Saving and end-of-sequence reporting are awaited before part done is set, so both have
        /// completed by the time the PLC sees the part-done output.
        /// </summary>
        private async Task FinishedAndWaitForProgramGetToLow()
        {           
            await ProcessDocumentation.Save();
            await Industry40ConcreteSender.EndOfSequence(ProcessModel);

            OutputPlc.SetPartDone(true);
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(PartFinishedWaitForProgramGoToLow)));
        }
    }
}
