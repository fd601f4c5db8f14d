/*
 * Runs the AST mode state that is entered once the tool is at the current fasten step. On entry it
 * picks the screwdriver program, records the step index, sets the ready LED, starts watching for a
 * tightening start and enables the tool. A tightening start restores the recorded index and
 * switches to Processing. A position outside the step withdraws the enable, waits on the tool and
 * returns to PositionDetectionAst. StateEnter must run before either handler so the static index
 * holds this step.
 */
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Start;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.LowLevel;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public sealed class InPosition : IStateHandler,
        Core.Base.Crosscutting.Events.AsyncEvents.IAsyncEventConsumer<NewPosition>,
        Core.Base.Crosscutting.Events.AsyncEvents.IAsyncEventConsumer<AstScrewdrivingStartEvent>
    {
        private readonly ProcessModel ProcessModel;
        private readonly PositionDetectionAst PositionDetection;
        private readonly Core.Base.Crosscutting.Events.AsyncEvents.IAsyncEventPublisher EventPublisher;
        private readonly IAstControl AstControl;
        private readonly IAstStartTighteningEventSubscription AstEvents;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly ILedsOnDevice LedsOnDevice;

        /// <summary>
        /// Static, so it is shared by every InPosition instance. StateEnter sets it, and both
        /// handlers copy it back into ProcessModel.IndexOfCurrentStep, which replaces any index set
        /// in the meantime.
        /// </summary>
        public static int
            InPositionForStepNumberAsThisCouldBeARaceConditionInIsInPositionDetectionMethod;

        public InPosition(ProcessModel processModel, PositionDetectionAst positionDetection,
            Core.Base.Crosscutting.Events.AsyncEvents.IAsyncEventPublisher eventPublisher, IAstControl astControl,
            IAstStartTighteningEventSubscription astEvents, ISystemStateEventHub systemStateEventHub,
            ILedsOnDevice ledsOnDevice)
        {
            ProcessModel = processModel;
            PositionDetection = positionDetection;
            EventPublisher = eventPublisher;
            AstControl = astControl;
            AstEvents = astEvents;
            SystemStateEventHub = systemStateEventHub;
            LedsOnDevice = ledsOnDevice;
        }

        public Task StateEnter()
        {
            var currentSequenceStep = ProcessModel.Sequence.SequenceSteps[ProcessModel.IndexOfCurrentStep];
            SequenceFastenPosition? programmFasten = currentSequenceStep as SequenceFastenPosition;
            // The step's own program is the default; the repair branches below may replace it.
            int programmToUseForScrewdriver = programmFasten.ScrewdriverProgrammToUse.Value;
            // During a repair, RetryOnNio.ProgramNumberScrewdriver always replaces the step's
            // program. It comes from the step's overwrite template when
            // ShouldOverWriteDefaultTemplate is set, otherwise from the sequence's default
            // template.
            if (ProcessModel.IsRepairingInProgress)
            {
                programmToUseForScrewdriver =
                    ProcessModel.Sequence.DefaultTemplate.RetryOnNio.ProgramNumberScrewdriver;
                if (programmFasten.ShouldOverWriteDefaultTemplate)
                {
                    programmToUseForScrewdriver =
                        programmFasten.OverwriteDefaultTemplate.RetryOnNio.ProgramNumberScrewdriver;
                }
                SystemStateEventHub.NewStatusMessage(ProcessState.InPosition, "ProcessStartTighteningForRepair", true,
                    ProcessModel.IndexOfCurrentStep);
            }
            else if (ProcessModel.NioCounterForSteps.IsOnRepairMode(ProcessModel.IndexOfCurrentStep))
            {
                // The repair program is nullable, and a missing value keeps the step's program.
                // Example: step program 3 and repair program null sends 3; repair program 7 sends
                // 7.
                int? programmToUseForScrewdriverNew =
                    ProcessModel.Sequence.DefaultTemplate.RetryOnNio.RepairProgramNumberScrewdriver;
                if (programmFasten.ShouldOverWriteDefaultTemplate)
                {
                    programmToUseForScrewdriverNew =
                        programmFasten.OverwriteDefaultTemplate.RetryOnNio.RepairProgramNumberScrewdriver;
                }

                if (programmToUseForScrewdriverNew.HasValue)
                    programmToUseForScrewdriver = programmToUseForScrewdriverNew.Value;
                SystemStateEventHub.NewStatusMessage(ProcessState.InPosition, "ProcessStartTightening", true,
                    ProcessModel.IndexOfCurrentStep);
            }
            else
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.InPosition, "ProcessStartTightening", true,
                    ProcessModel.IndexOfCurrentStep);
            }

            InPositionForStepNumberAsThisCouldBeARaceConditionInIsInPositionDetectionMethod =
                ProcessModel.IndexOfCurrentStep;

            // The tool is enabled last, after the program, the ready LED and the start monitor are
            // in place.
            AstControl.SetProgramm(programmToUseForScrewdriver);
            LedsOnDevice.SetReady();
            AstEvents.StartMonitorTighteningHasStarted();
            AstControl.StartFreigabe(true);
            return Task.CompletedTask;
        }

        public Task LeaveState()
        {
            // Start monitoring always stops here, but the enable is withdrawn only when a part
            // release was requested; otherwise this method leaves the tool enabled.
            AstEvents.StopMonitorTighteningHasStarted();
            if (ProcessModel.IsPartReleaseRequested)
            {
                AstControl.StartFreigabe(false);
            }
            
            return Task.CompletedTask;
        }

        public async Task HandleEvent(NewPosition eventMessage)
        {
            // Events reach this consumer in any state, so the handler drops them unless this
            // instance is the active state.
            if (!ProcessModel.IsInState(this)) return;

            // While a tightening start is detected but not yet published, position updates are
            // ignored. The pending start then drives the switch to Processing. The flag is checked
            // again after IsInPosition runs.
            if (AstEvents.IsDetectedButNotYetPublished)
            {
                return;
            }

            bool inPosition = PositionDetection.IsInPosition(eventMessage.WorldPosition);
            if (!inPosition)
            {
                if (AstEvents.IsDetectedButNotYetPublished)
                {
                    return;
                }

                await LeaveStateWhenNewPositionIsDetected(eventMessage);
                return;
            }

            ProcessModel.IndexOfCurrentStep =
                InPositionForStepNumberAsThisCouldBeARaceConditionInIsInPositionDetectionMethod;
        }


        public async Task HandleEvent(AstScrewdrivingStartEvent eventMessage)
        {
            if (!ProcessModel.IsInState(this)) return;
            ProcessModel.IndexOfCurrentStep = InPositionForStepNumberAsThisCouldBeARaceConditionInIsInPositionDetectionMethod;
            await EventPublisher.Publish(new ChangeProcessState(typeof(Processing)));
        }


        private async Task LeaveStateWhenNewPositionIsDetected(NewPosition eventMessage)
        {
            // The enable is withdrawn, then the loop polls every 10 ms. It ends once the tool is
            // no longer ready or a cycle result exists, and it blocks the calling thread
            // meanwhile.
            AstEvents.StopMonitorTighteningHasStarted();
            AstControl.StartFreigabe(false);

            while (AstControl.IsReady() && !AstControl.GetCycleResult().HasValue)
            {
                Thread.Sleep(10);
            }

            await EventPublisher.Publish(new ChangeProcessState(typeof(PositionDetectionAst)));
            // The same position message goes straight to the detection state, so it is evaluated
            // without waiting for the next update.
            await PositionDetection.HandleEvent(eventMessage);
        }
    }
}
