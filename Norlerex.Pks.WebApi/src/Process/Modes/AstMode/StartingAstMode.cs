/*
 * Starts an AST-mode process run, but holds it back while the part-unlock pin is still pressed. If
 * part unlocking is enabled and the pin is pressed, Start arms the pin-removed watcher and shows a
 * status message. When the pin goes away, HandleEvent starts the run. StartTheProcess re-arms the
 * pin-press monitor and then enters either WaitForPart or the step-type decision. Stop disarms
 * both pin watchers.
 */
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking.Events.IsRemoved;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public class StartingAstMode : IAsyncEventConsumer<PartUnlockingRequestedByPinGoesAway>
    {
        private readonly ProcessModel ProcessModel;
        private readonly IAsyncEventPublisher EventPublisher;
        private readonly IPartUnLockRequestedByPinService PartUnLockRequestedByPin;
        private readonly MonitorPartReleaseRequestByPin MonitorPartReleaseRequestDuringProcess;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly IPartUnlockingRequestedByPinIsRemovedEvent PartUnlockingRequestedByPinEvent;
        private readonly NextStepState.NextStepStepTypeDecision NextStepStepTypeDecision;

        public StartingAstMode(
            ProcessModel                                          processModel,
            IAsyncEventPublisher               eventPublisher,
            IPartUnLockRequestedByPinService partUnLockRequestedByPin,
            MonitorPartReleaseRequestByPin monitorPartReleaseRequestDuringProcess,
            ISystemStateEventHub systemStateEventHub,
            IPartUnlockingRequestedByPinIsRemovedEvent partUnlockingRequestedByPinEvent,
            NextStepState.NextStepStepTypeDecision nextStepStepTypeDecision)
        {
            ProcessModel                                       = processModel;
            EventPublisher                     = eventPublisher;
            PartUnLockRequestedByPin           = partUnLockRequestedByPin;
            MonitorPartReleaseRequestDuringProcess             = monitorPartReleaseRequestDuringProcess;
            SystemStateEventHub                = systemStateEventHub;
            PartUnlockingRequestedByPinEvent = partUnlockingRequestedByPinEvent;
            NextStepStepTypeDecision = nextStepStepTypeDecision;
        }

        public virtual async Task Start()
        {
            // Returns without starting; the run continues later in HandleEvent once the pin is
            // released.
            if (IsPartUnlockPinStillPressed())
            {
                WaitUntilPartUnlockPinIsReleased();
                return;
            }
            
            // Disarms a pin-removed watcher that an earlier Start may have left armed, so a later
            // release of the pin cannot start the run a second time.
            PartUnlockingRequestedByPinEvent.Stop();
            await StartTheProcess();
        }

        private bool IsPartUnlockPinStillPressed()
        {
            // Reads Sequence without a null check, so a sequence must be loaded. With unlocking
            // disabled, the pin is never queried.
            return ProcessModel.Sequence.PartUnlockingBehaviour.IsEnabled && PartUnLockRequestedByPin.IsUnlockRequested();
        }

        private void WaitUntilPartUnlockPinIsReleased()
        {
            PartUnlockingRequestedByPinEvent.Start();
            SystemStateEventHub.NewStatusMessage(ProcessState.StartWaitPartReleaseIsRemoved, "PartUnlockRequested", false, ProcessModel.IndexOfCurrentStep);
        }

        public async Task HandleEvent(PartUnlockingRequestedByPinGoesAway eventMessage)
        {
            // There is no state check here. The watcher is only armed in
            // WaitUntilPartUnlockPinIsReleased, and stopping it first keeps one removal from
            // starting the run twice.
            PartUnlockingRequestedByPinEvent.Stop();
            
            await StartTheProcess();
        }

        public virtual Task Stop()
        {
            PartUnlockingRequestedByPinEvent.Stop();
            MonitorPartReleaseRequestDuringProcess.Stop();
            return Task.CompletedTask;
        }
        
        public async Task StartTheProcess()
        {
            // Re-arming here lets a pin press during the run trigger a part release; ReStart
            // leaves the monitor off when unlocking is disabled.
            MonitorPartReleaseRequestDuringProcess.ReStart();
            // With a part sensor in use, the run first waits for the part. Otherwise the step-type
            // decision picks the state for the current step.
            if (ProcessModel.ShouldUsePartSensor())
            {
                await EventPublisher.Publish(new ChangeProcessState(typeof(WaitForPart)));
                return;
            }
            
            await NextStepStepTypeDecision.ChangeState();
        }
    }
}
