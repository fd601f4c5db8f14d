/*
 * Waits, after a finished part, for the external PLC to withdraw its program selection before a
 * new part can be chosen. Entering it stops the StopRequestedFromPlc watch, which also reacts to
 * the selection going away, and starts the removed-program subscription in its place, so only this
 * state acts on the removal. When the removal arrives while this state is current, the part-done
 * and program-ok outputs are cleared. The process then moves to StartPartSelectMode, and the
 * current sequence settings are republished as a change event.
 */
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Events;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.ProgramSelection.Removed;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.Out;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;

namespace Norlerex.Pks.WebApi.Process.Modes.PlcMode
{
    public class PartFinishedWaitForProgramGoToLow : IStateHandler, IAsyncEventConsumer<PlcProgrammRemoved>
    {
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private readonly ProcessModel ProcessModel;
        private readonly IPlcRemovedProgramSelectionEventSubscription RemovedProgram;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly IExternalPlcOutput OutputPlc;
        private readonly StopRequestedFromPlc StopRequestedFromPlc;

        public PartFinishedWaitForProgramGoToLow(
            IAsyncEventPublisher asyncEventPublisher, 
            ProcessModel processModel,
            IPlcRemovedProgramSelectionEventSubscription removedProgram,
            ISystemStateEventHub systemStateEventHub,
            IExternalPlcOutput outputPlc, 
            StopRequestedFromPlc stopRequestedFromPlc)
        {
            AsyncEventPublisher = asyncEventPublisher;
            ProcessModel = processModel;
            RemovedProgram = removedProgram;
            SystemStateEventHub = systemStateEventHub;
            OutputPlc = outputPlc;
            StopRequestedFromPlc = stopRequestedFromPlc;
        }

        public Task StateEnter()
        {
            StopRequestedFromPlc.StopMonitor();
            RemovedProgram.StartMonitor();
            SystemStateEventHub.NewStatusMessage(ProcessState.WaitForPlcProgramSelectionRemoved, "ProcessWaitPlcProgrammRemoved", false, ProcessModel.IndexOfCurrentStep);
            return Task.CompletedTask;
        }

        public Task LeaveState()
        {
            RemovedProgram.StopMonitor();
            return Task.CompletedTask;
        }
        
        public async Task HandleEvent(PlcProgrammRemoved eventMessage)
        {
            if (!ProcessModel.IsInState(this)) { return; }            
            // Monitoring stops before any output is changed or any state change is published.
            RemovedProgram.StopMonitor();

            // Both PLC outputs are reset here. StopRequestedFromPlc, by contrast, leaves part done
            // set when it returns to part selection.
            OutputPlc.SetPartDone(false);
            OutputPlc.SetProgrammOk(false);
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(StartPartSelectMode)));
            // Sent after the state change, with the settings database the model currently holds.
            // StopRequestedFromPlc publishes the same pair of events in the same order.
            await AsyncEventPublisher.Publish(new SequenceSettingsChangedEvent(ProcessModel.SequenceSettingsDb));
        }
    }
}
