/*
 * Records the outcome of one tightening in PLC mode and hands control on to NextStepForPlc. When a
 * stop event arrives while this state is current, the IO or NIO LED is set and the step is filed
 * in the process model as finished or as failed. The process then moves to NextStepForPlc, whose
 * handler is called directly with the same event rather than through the publisher.
 */
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.StopTightening;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;

namespace Norlerex.Pks.WebApi.Process.Modes.PlcMode
{
    public sealed class ProcessingResultsForPlc : IStateHandler, IAsyncEventConsumer<ExternalPlcStopEvent>
    {
        private readonly ProcessModel ProcessModel;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly ILedsOnDevice LedsOnDevice;
        /// <summary>
        /// Injected so the stop event can be passed straight to it, since NextStepForPlc is not an
        /// event consumer for this event.
        /// </summary>
        private readonly NextStepForPlc NextStepForPlc;

        public ProcessingResultsForPlc(ProcessModel processModel, 
            IAsyncEventPublisher asyncEventPublisher, 
            ISystemStateEventHub systemStateEventHub, 
            ILedsOnDevice ledsOnDevice, 
            NextStepForPlc nextStepForPlc)
        {
            ProcessModel = processModel;
            AsyncEventPublisher = asyncEventPublisher;
            SystemStateEventHub = systemStateEventHub;
            LedsOnDevice = ledsOnDevice;
            NextStepForPlc = nextStepForPlc;
        }

        public Task StateEnter() { SystemStateEventHub.NewStatusMessage(ProcessState.ProcessingResult, "ProcessSaving", false, ProcessModel.IndexOfCurrentStep); return Task.CompletedTask; }

        public Task LeaveState() { return Task.CompletedTask; }

        public async Task HandleEvent(ExternalPlcStopEvent eventMessage)
        {
            if (!ProcessModel.IsInState(this)) { return; }
            if (eventMessage.WasIo) LedsOnDevice.SetIo(); else LedsOnDevice.SetNio();
            SaveResults(eventMessage);
            await GotToNextStepAndRepublishEventMessage(eventMessage);
        }

        private void SaveResults(ExternalPlcStopEvent eventMessage)
        {
            // An OK result clears any earlier NIO mark for this step and adds the step to the
            // finished steps; a NIO result only adds the mark. Example: step 4 fails and then
            // succeeds on retry. 4 is first added to StepNumbersWithNIOResults, then removed from
            // it and added to FinishedSteps.
            if (eventMessage.WasIo)
            {
                ProcessModel.StepNumbersWithNIOResults.Remove(ProcessModel.IndexOfCurrentStep);
                ProcessModel.FinishedSteps.Add(ProcessModel.IndexOfCurrentStep);
            }
            else
            {
                ProcessModel.StepNumbersWithNIOResults.Add(ProcessModel.IndexOfCurrentStep);
            }
        }

        private async Task GotToNextStepAndRepublishEventMessage(ExternalPlcStopEvent eventMessage)
        {
            // The state change is published before the direct call because
            // NextStepForPlc.HandleEvent returns at once unless it is the current state.
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(NextStepForPlc))); 
            await NextStepForPlc.HandleEvent(eventMessage);
        }
    }
}
