/*
 * State handler that waits for the tool to reach the position of a step. On entering, it calls the
 * AST control and the LED interface and shows a go-to-position status. Each NewPosition event
 * while this state is current is checked through IInPositionDetection, and a match moves the
 * process to InPositionVerifyToolBox. Message steps cannot match by position, so they leave this
 * state through MessageIsShown instead.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.LowLevel;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState.Detection;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState
{
    public class PositionDetectionAst : IStateHandler, IAsyncEventConsumer<NewPosition>
    {
        private readonly ProcessModel ProcessModel;
        private readonly IAsyncEventPublisher EventPublisher;
        private readonly IAstControl AstControl;
        private readonly ISystemStateEventHub SystemStateEventHub;

        private readonly ILedsOnDevice LedsOnDevice;
        private readonly IInPositionDetection InPositionDetection;

        public PositionDetectionAst(ProcessModel processModel, IAsyncEventPublisher eventPublisher,
            IAstControl astControl,
            ISystemStateEventHub systemStateEventHub,
            ILedsOnDevice ledsOnDevice,
            IInPositionDetection inPositionDetection
        )
        {
            ProcessModel = processModel;
            EventPublisher = eventPublisher;
            AstControl = astControl;
            SystemStateEventHub = systemStateEventHub;
            LedsOnDevice = ledsOnDevice;
            InPositionDetection = inPositionDetection;
        }

        public Task StateEnter()
        {
            // These calls run on every entry, including re-entry after a NIO.
            AstControl.StartFreigabe(false);
            LedsOnDevice
                .RemoveReady();
            var message = "ProcessGoToPosition";
            // After a NIO the repair variant of the message key is shown.
            if (ProcessModel.IsRepairingInProgress)
                message = "ProccessGoToPositionNIO";

            
            // Any-order mode sends no step index, because the target step is known only once a
            // position matches; exact mode passes the current index.
            if (ProcessModel.Sequence.PositionMode == PositionMode.AnyOrder)
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.PositionDetection, message,false);    
            }
            else
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.PositionDetection, message,false,
                    ProcessModel.IndexOfCurrentStep);    
            }
            
            
            return Task.CompletedTask;
        }

        public Task LeaveState()
        {
            return Task.CompletedTask;
        }

        public virtual async Task HandleEvent(NewPosition eventMessage)
        {
            // Position events are ignored unless this handler is the current state.
            if (!ProcessModel.IsInState(this))
            {
                return;
            }

            // No match leaves the state unchanged and the next NewPosition event is checked again.
            // In any-order mode a match has also set IndexOfCurrentStep.
            if (IsInPosition(eventMessage.WorldPosition))
            {
                await EventPublisher.Publish(new ChangeProcessState(typeof(InPositionVerifyToolBox)));
            }
        }

        /// <summary>
        /// Virtual so a derived class can change the check; here it only delegates.
        /// </summary>
        public virtual bool IsInPosition(WorldPosition currentWorldPosition)
        {
            return InPositionDetection.IsInPosition(currentWorldPosition);
        }

        /// <summary>
        /// Also guarded by the state check, so a call after the state has changed does nothing.
        /// </summary>
        public async Task MessageIsShown()
        {
            if (!ProcessModel.IsInState(this))
            {
                return;
            }

            await EventPublisher.Publish(new ChangeProcessState(typeof(ProcessingMessageDisplay)));
        }
    }
}
