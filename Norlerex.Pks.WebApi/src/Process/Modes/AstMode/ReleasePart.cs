/*
 * Turns a part release request into a forced NIO result. It marks the request in ProcessModel,
 * clears the ready LED and may count an NIO part. It then switches to ProcessingResult and
 * publishes an AstScrewdrivingFinishedEvent with WasIo false, which ProcessingResult, as a
 * consumer of that event type, can handle.
 */
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public class ReleasePart : IStateHandler
    {
        private readonly ProcessModel ProcessModel;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private readonly ILedsOnDevice LedsOnDevice;

        public ReleasePart(
            ProcessModel                                          processModel,
            IAsyncEventPublisher               asyncEventPublisher,
            ILedsOnDevice ledsOnDevice)
        {                                                              
            ProcessModel = processModel;
            AsyncEventPublisher                  = asyncEventPublisher;
            LedsOnDevice = ledsOnDevice;
        }
        
        public virtual async Task HandleEvent()
        {
            // Does nothing when the loaded sequence has part unlocking disabled; with no sequence
            // loaded, the release goes ahead.
            if (ProcessModel.Sequence != null &&!ProcessModel.Sequence.PartUnlockingBehaviour.IsEnabled)return;
            
            // This flag makes ProcessingResult skip saving the forced NIO as a step result.
            ProcessModel.IsPartReleaseRequested = true;
            LedsOnDevice.RemoveReady();
            
            // A part counts as NIO only if work on it has begun. With no finished steps and no NIO
            // steps, the counter stays unchanged.
            if (ProcessModel.FinishedSteps.StepNumbers.Count > 0 || ProcessModel.StepNumbersWithNIOResults.StepNumbers.Count > 0) ProcessModel.NumberOfNioParts++;
                
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(ProcessingResult)));
            await AsyncEventPublisher.Publish(new AstScrewdrivingFinishedEvent() {WasIo = false});
        }

        public Task StateEnter()
        {
            return Task.CompletedTask;
        }

        public Task LeaveState()
        {
            return Task.CompletedTask;
        }
    }
}
