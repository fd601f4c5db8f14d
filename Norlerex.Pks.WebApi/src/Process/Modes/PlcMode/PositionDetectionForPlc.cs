/*
 * Waits for the tool to reach a valid screw position in PLC mode and tells the external PLC when
 * it does. Entering it clears the PLC's valid-position flag and reached position, removes the
 * ready LED and starts StopRequestedFromPlc, so the PLC can abort by removing its program
 * selection. Each NewPosition received while this state is current is tested with IsInPosition. A
 * match writes the step index and the valid flag to the PLC and switches to InPositionForPlc.
 * InPositionForPlc calls the same IsInPosition, so one rule decides both when a position is
 * reached and when it is lost.
 */
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.Out;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState.Detection;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;

namespace Norlerex.Pks.WebApi.Process.Modes.PlcMode
{
    public class PositionDetectionForPlc : IStateHandler, IAsyncEventConsumer<NewPosition>
    {
        private readonly ProcessModel ProcessModel;
        private readonly PositionDetectionFixedOrder FixedOrder;
        private readonly PositionDetectionRandomPosition RandomPosition;
        private readonly IExternalPlcOutput ExternalPlcOutput;
        private readonly IAsyncEventPublisher EventPublisher;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly ILedsOnDevice LedsOnDevice;
        /// <summary>
        /// Restarted on every entry. StartMonitor cancels any loop already running, so repeated
        /// entries do not stack polling loops.
        /// </summary>
        private readonly StopRequestedFromPlc StopRequestedFromPlc;

        public PositionDetectionForPlc(ProcessModel processModel,
            PositionDetectionRandomPosition randomPosition,
            PositionDetectionFixedOrder fixedOrder,
            IExternalPlcOutput externalPlcOutput,
            IAsyncEventPublisher eventPublisher,
            ISystemStateEventHub systemStateEventHub, 
            ILedsOnDevice ledsOnDevice, 
            StopRequestedFromPlc stopRequestedFromPlc)
        {
            ProcessModel = processModel;
            RandomPosition = randomPosition;
            ExternalPlcOutput = externalPlcOutput;
            EventPublisher = eventPublisher;
            SystemStateEventHub = systemStateEventHub;
            LedsOnDevice = ledsOnDevice;
            StopRequestedFromPlc = stopRequestedFromPlc;
            FixedOrder = fixedOrder;
        }

        public Task StateEnter()
        {
            // The outputs are reset first, so the PLC does not go on seeing the previous step's
            // valid flag and position while the tool moves to the next one.
            ExternalPlcOutput.IsValidPositionDetected(false);
            ExternalPlcOutput.ReachedPosition(0);
            LedsOnDevice.RemoveReady();
            StopRequestedFromPlc.StartMonitor();

            // In AnyOrder mode no single step is the target, so the status carries no step index.
            // In every other mode the current index is shown.
            if (ProcessModel.Sequence.PositionMode == PositionMode.AnyOrder)
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.PositionDetection, "ProcessGoToPosition", false, null);
            }
            else
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.PositionDetection, "ProcessGoToPosition", false, ProcessModel.IndexOfCurrentStep);
            }

            return Task.CompletedTask;
        }

        public Task LeaveState() { return Task.CompletedTask; }

        public virtual Task HandleEvent(NewPosition eventMessage)
        {
            if (!ProcessModel.IsInState(this)) { return Task.CompletedTask; }
            if (IsInPosition(eventMessage.WorldPosition))
            {
                // The step index is written before the valid flag is raised, so the index is
                // already in place when the flag goes true.
                ExternalPlcOutput.ReachedPosition(ProcessModel.IndexOfCurrentStep);
                ExternalPlcOutput.IsValidPositionDetected(true);
                EventPublisher.Publish(new ChangeProcessState(typeof(InPositionForPlc)));
            }
            return Task.CompletedTask;
        }

        public virtual bool IsInPosition(WorldPosition currentWorldPosition)
        {
            // AnyOrder asks the random-position detector using the position alone. Exact compares
            // the position against the sequence step at IndexOfCurrentStep, which must therefore
            // be a valid index into SequenceSteps.
            if (ProcessModel.Sequence.PositionMode == PositionMode.AnyOrder)
            {
                return RandomPosition.IsInPosition(currentWorldPosition);
            }
            else if (ProcessModel.Sequence.PositionMode == PositionMode.Exact)
            {
                return FixedOrder.IsInPosition(currentWorldPosition, ProcessModel.Sequence.SequenceSteps[ProcessModel.IndexOfCurrentStep]);
            }

            // Any PositionMode other than AnyOrder and Exact falls through to here, so detection
            // never succeeds in such a mode.
            return false;
        }
    }
}
