/*
 * Handles a message step in AST mode, which needs a licensed module. On entry it shows a waiting
 * message, or a no-licence message when the licence is missing. The step is completed from outside
 * through ProcessSuccess or ProcessFailure. These turn the outcome into an
 * AstScrewdrivingFinishedEvent, so the result takes the same path through ProcessingResult as a
 * tightening does.
 */
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public class ProcessingMessageDisplay : IStateHandler
    {
        private readonly ProcessModel ProcessModel;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly IActivatableModulesDb ActivatableModulesDb;
        private readonly ProcessingResult ProcessingResult;

        public ProcessingMessageDisplay(
                                       ProcessModel                       processModel,
                                       IAsyncEventPublisher            asyncEventPublisher,
                                       ISystemStateEventHub            systemStateEventHub,
                                       IActivatableModulesDb activatableModulesDb, ProcessingResult processingResult)
        {
            ProcessModel                                       = processModel;
            AsyncEventPublisher                                = asyncEventPublisher;
            SystemStateEventHub                                = systemStateEventHub;
            ActivatableModulesDb = activatableModulesDb;
            ProcessingResult = processingResult;
        }

        public async Task StateEnter()
        {
            var hasMessageStepLicence = ActivatableModulesDb.HasMessageStepLicence();
            if (hasMessageStepLicence)
            {
                // The waiting status carries the current step index; the no-licence message below
                // does not.
                SystemStateEventHub.NewStatusMessage(ProcessState.InPosition, "ProcessWaitMessage", false, ProcessModel.IndexOfCurrentStep);
            }
            else
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.NoLicence, "ProcessMessageNoLicence");
            }
        }
        public Task LeaveState()
        {
            return Task.CompletedTask;
        }
        
        public async Task ProcessSuccess()
        {
            if (!ProcessModel.IsInState(this)) return;
            // Ends any repair before the result is passed on, so ProcessingResult.SaveResults does
            // not skip this outcome because of a repair.
            ProcessModel.IsRepairingInProgress = false;

            // A built event with WasIo true makes the step count as IO, just as a successful
            // tightening would.
            await GotToNextStepAndRepublishEventMessage(new AstScrewdrivingFinishedEvent() {WasIo = true});
        }

        public async Task ProcessFailure()
        {
            if (!ProcessModel.IsInState(this)) return;
            ProcessModel.IsRepairingInProgress = false;
            // WasIo false leads to the NIO LED and, unless saving is skipped, an NIO entry for the
            // current step.
            await GotToNextStepAndRepublishEventMessage(new AstScrewdrivingFinishedEvent() {WasIo = false});
        }

        private async Task GotToNextStepAndRepublishEventMessage(AstScrewdrivingFinishedEvent eventMessage)
        {
            // The licence is checked again here. Without it the status switches to no-licence and
            // the process stays in this state, although IsRepairingInProgress has already been
            // cleared.
            var hasMessageStepLicence = ActivatableModulesDb.HasMessageStepLicence();
            if (!hasMessageStepLicence)
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.NoLicence, "ProcessMessageNoLicence");
                return;
            }

            // Switches state first, because ProcessingResult only handles events while it is the
            // current state.
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(ProcessingResult)));

            await ProcessingResult.HandleEvent(eventMessage);
        }
    }
}
