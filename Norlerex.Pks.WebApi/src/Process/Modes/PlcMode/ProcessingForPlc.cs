/*
 * Holds the PLC-mode state that lasts while the external tightening runs. Entering it starts
 * watching for the PLC stop-tightening signal, turns off the ready, IO and NIO LEDs and posts a
 * processing status for the current step. Leaving it stops the watch. When a stop event arrives
 * while this state is current, it switches to ProcessingResultsForPlc and publishes the same event
 * again for that state to consume.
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
    public sealed class ProcessingForPlc : IStateHandler, IAsyncEventConsumer<ExternalPlcStopEvent>
    {
        private readonly ProcessModel ProcessModel;
        private readonly IExternalPlcStopTighteningEventSubscription EventSubscription;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly ILedsOnDevice LedsOnDevice;

        public ProcessingForPlc(ProcessModel processModel, 
            IExternalPlcStopTighteningEventSubscription externalPlcStopTightening,
            IAsyncEventPublisher asyncEventPublisher,
            ISystemStateEventHub systemStateEventHub, 
            ILedsOnDevice ledsOnDevice)
        {
            ProcessModel = processModel;
            EventSubscription = externalPlcStopTightening;
            AsyncEventPublisher = asyncEventPublisher;
            SystemStateEventHub = systemStateEventHub;
            LedsOnDevice = ledsOnDevice;
        }

        public Task StateEnter()
        {
            EventSubscription.StartMonitoring();
            LedsOnDevice.RemoveReady();
            // Clearing IO and NIO removes the previous step's result from the LEDs before
            // ProcessingResultsForPlc sets the new one.
            LedsOnDevice.RemoveIoAndNio();
            SystemStateEventHub.NewStatusMessage(ProcessState.Processing, "ProcessWaitTighteningFinishing", false, ProcessModel.IndexOfCurrentStep);
            return Task.CompletedTask;
        }

        public Task LeaveState()
        {
            EventSubscription.StopMonitoring();
            return Task.CompletedTask;
        }

        public async Task HandleEvent(ExternalPlcStopEvent eventMessage)
        {
            if (!ProcessModel.IsInState(this)) { return; }          
            // Stopped before the state change as well as in LeaveState, so the stop watch is
            // already off when the transition happens.
            EventSubscription.StopMonitoring();
            await GotToNextStepAndRepublishEventMessage(eventMessage);
        }

        private async Task GotToNextStepAndRepublishEventMessage(ExternalPlcStopEvent eventMessage)
        {
            // The state change must come first. ProcessingResultsForPlc also consumes
            // ExternalPlcStopEvent but ignores it unless it is current, so republishing earlier
            // would lose the result. This state then ignores the republished copy, because it is
            // no longer current.
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(ProcessingResultsForPlc)));
            await AsyncEventPublisher.Publish(eventMessage);
        }
    }
}
