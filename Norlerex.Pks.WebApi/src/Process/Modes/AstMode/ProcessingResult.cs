/*
 * Evaluates the outcome of a finished step. It shows IO or NIO on the device LEDs, records the
 * step as finished or failed in the shared ProcessModel, then passes control and the same event to
 * NextStep. It is reached directly from Processing and ProcessingMessageDisplay, and as an event
 * consumer after ReleasePart publishes. It acts only while it is the current state.
 */
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public class ProcessingResult : IStateHandler, IAsyncEventConsumer<AstScrewdrivingFinishedEvent>
    {
        private readonly ProcessModel ProcessModel;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private readonly ILedsOnDevice LedsOnDevice;
        private readonly NextStepState.NextStep NextStep;

        public ProcessingResult(                                                                   
            ProcessModel                                          processModel,
            IAsyncEventPublisher               asyncEventPublisher,
            ILedsOnDevice                   ledsOnDevice,
            NextStepState.NextStep nextStep)
        {                                                              
            ProcessModel = processModel;
            AsyncEventPublisher                  = asyncEventPublisher;
            LedsOnDevice                         = ledsOnDevice;
            NextStep          = nextStep;
        }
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
            if (!ProcessModel.IsInState(this)) return;

            // Only an explicit true counts as IO; a null WasIo is treated like false and lights
            // NIO.
            if (eventMessage.WasIo.HasValue && eventMessage.WasIo.Value)
                LedsOnDevice.SetIo();
            else
                LedsOnDevice.SetNio();

            SaveResults(eventMessage);
            
            await GotToNextStepAndRepublishEventMessage(eventMessage);
        }

        private void SaveResults(AstScrewdrivingFinishedEvent eventMessage)
        {
            // Nothing is recorded during a repair or after a part release request, although the
            // LEDs have already been set above.
            if (ProcessModel.IsRepairingInProgress || ProcessModel.IsPartReleaseRequested) return;
            
            if (eventMessage.WasIo.HasValue && eventMessage.WasIo.Value)
            {
                // A success clears an earlier failure of the same step. After an NIO at step 2 the
                // NIO list holds 2; a later IO at step 2 removes it and adds 2 to FinishedSteps.
                ProcessModel.StepNumbersWithNIOResults.Remove(ProcessModel.IndexOfCurrentStep);
                ProcessModel.FinishedSteps.Add(ProcessModel.IndexOfCurrentStep);
            }
            else
            {
                ProcessModel.StepNumbersWithNIOResults.Add(ProcessModel.IndexOfCurrentStep);
            }
        }

        private async Task GotToNextStepAndRepublishEventMessage(AstScrewdrivingFinishedEvent eventMessage)
        {
            // The state switch is awaited before the direct call, so NextStep is the current state
            // when it receives the event.
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(NextStepState.NextStep)));
            await NextStep.HandleEvent(eventMessage);
        }
    }
}
