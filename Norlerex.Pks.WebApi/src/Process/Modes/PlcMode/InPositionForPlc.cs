/*
 * Handles the PLC-mode state in which the tool sits at a valid position and waits for the external
 * PLC to start tightening. Entering it lights the ready LED, starts watching for the PLC start
 * signal and posts an in-position status for the current step. Leaving it stops that watch. While
 * this state is current, a start event moves the process to ProcessingForPlc. A position that
 * PositionDetectionForPlc no longer accepts sends the process back to detection. Both handlers
 * return early when another state is current, because every state object can receive the same
 * events.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.StartTightening;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;

namespace Norlerex.Pks.WebApi.Process.Modes.PlcMode
{
    public class InPositionForPlc : IStateHandler, IAsyncEventConsumer<NewPosition>, IAsyncEventConsumer<ExternalPlcStartEvent>
    {
        private readonly ProcessModel ProcessModel;
        /// <summary>
        /// Shared with the detection state, so one position test decides both entry into this state
        /// and exit from it.
        /// </summary>
        private readonly PositionDetectionForPlc PositionDetection;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly ILedsOnDevice LedsOnDevice;
        private readonly IAsyncEventPublisher EventPublisher;
        private readonly IExternalPlcStartTighteningEventSubscription StartTighteningEventSubscription;

        public InPositionForPlc(ProcessModel processModel,
            PositionDetectionForPlc positionDetection,
            ISystemStateEventHub systemStateEventHub,
            ILedsOnDevice ledsOnDevice,
            IAsyncEventPublisher eventPublisher, IExternalPlcStartTighteningEventSubscription startTighteningEventSubscription)
        {
            ProcessModel = processModel;
            PositionDetection = positionDetection;
            SystemStateEventHub = systemStateEventHub;
            LedsOnDevice = ledsOnDevice;
            EventPublisher = eventPublisher;
            StartTighteningEventSubscription = startTighteningEventSubscription;
        }

        public Task StateEnter()
        {
            LedsOnDevice.SetReady();
            StartTighteningEventSubscription.StartMonitoring();
            SystemStateEventHub.NewStatusMessage(ProcessState.InPosition, "ProcessStartTightening", true, ProcessModel.IndexOfCurrentStep);
            return Task.CompletedTask;
        }

        public Task LeaveState()
        {
            StartTighteningEventSubscription.StopMonitoring();
            return Task.CompletedTask;
        }


        public async Task HandleEvent(NewPosition eventMessage)
        {
            if (!ProcessModel.IsInState(this)) { return; }

            // A start signal that has been seen but not yet published takes precedence over
            // movement, so the state is not left while that start event is still on its way.
            if (StartTighteningEventSubscription.IsDetectedButNotYetPublished) { return; }

            if (!PositionDetection.IsInPosition(eventMessage.WorldPosition))
            {
                await LeaveStateWhenNewPositionIsDetected(eventMessage);
            }
        }

        private async Task LeaveStateWhenNewPositionIsDetected(NewPosition eventMessage)
        {
            // Monitoring stops before the state change is published, so the start watch is already
            // off when the process is back in detection.
            StartTighteningEventSubscription.StopMonitoring();
            await EventPublisher.Publish(new ChangeProcessState(typeof(PositionDetectionForPlc)));
            // The same position goes straight to the detection state, which checks it at once. If
            // it already matches the next target, the process returns here without waiting for
            // another position event.
            await PositionDetection.HandleEvent(eventMessage);
        }

        public async Task HandleEvent(ExternalPlcStartEvent eventMessage)
        {
            if (!ProcessModel.IsInState(this)) { return; }

            StartTighteningEventSubscription.StopMonitoring();            
            // Published after monitoring stops. Control passes to ProcessingForPlc, which starts
            // its own watch for the stop-tightening signal.
            await EventPublisher.Publish(new ChangeProcessState(typeof(ProcessingForPlc)));
        }
    }
}
