/*
 * Finishes a part by reporting end of sequence to the Industry40 sender, unlocking the part and
 * returning to StartPartSelectMode. Without a part sensor the return happens at once. With one,
 * Start arms the sensor watch, and the return waits for a PartRemoved event received while this
 * state is current. NextStep publishes the change to this state and then calls Start directly.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Events;
using Norlerex.Pks.WebApi.EventHub.Industry40;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartLocking;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor.Events.WaitRemove;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public class UnlockPartIfNecessary : IStateHandler, IAsyncEventConsumer<PartRemoved>
    {
        private readonly IPartLockService PartLockService;

        private readonly IAsyncEventPublisher AsyncEventPublisher;

        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly ProcessModel ProcessModel;
        private readonly IPartPresentSensorEventPartRemove PartPresentSensorEvent;
        private readonly IPartPresentSensorEventPartRemove PartRemove;
        private readonly IIndustry40Sender Industry40ConcreteSender;

        public UnlockPartIfNecessary(IPartLockService partLockService, IAsyncEventPublisher asyncEventPublisher,
            ISystemStateEventHub systemStateEventHub, ProcessModel processModel, IPartPresentSensorEventPartRemove partPresentSensorEvent, IPartPresentSensorEventPartRemove partRemove, IIndustry40Sender industry40ConcreteSender)
        {
            PartLockService = partLockService;
            AsyncEventPublisher = asyncEventPublisher;
            SystemStateEventHub = systemStateEventHub;
            ProcessModel = processModel;
            PartPresentSensorEvent = partPresentSensorEvent;
            PartRemove = partRemove;
            Industry40ConcreteSender = industry40ConcreteSender;
        }

        /// <summary>
        /// Entering stops the PartRemove watch and shows the unlock message with the current step
        /// index.
        /// </summary>
        public Task StateEnter()
        {
            PartRemove.Stop();
            SystemStateEventHub.NewStatusMessage(ProcessState.UnlockPartIfNecessary,
                "ProcessUnlockPart", false, ProcessModel.IndexOfCurrentStep);
            return Task.CompletedTask;
        }


        /// <summary>
        /// Leaving stops the watch that Start may have started.
        /// </summary>
        public Task LeaveState()
        {
            PartPresentSensorEvent.Stop();
            return Task.CompletedTask;
        }

        /// <summary>
        /// EndOfSequence is sent before any unlocking on both paths. On the sensor path the watch
        /// is armed before Unlock, and the state is kept until the part is removed.
        /// </summary>
        public virtual async Task Start()
        {
            await Industry40ConcreteSender.EndOfSequence(ProcessModel);
            if (!ProcessModel
                .ShouldUsePartSensor())
            {
                PartLockService.Unlock();
                await GoToStart();
            }
            else
            {
                PartPresentSensorEvent.Start();
                PartLockService
                    .Unlock();
            }
        }

        /// <summary>
        /// Changes the state to StartPartSelectMode first, then republishes the current sequence
        /// settings as a SequenceSettingsChangedEvent.
        /// </summary>
        private async Task GoToStart()
        {
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(StartPartSelectMode)));
            await AsyncEventPublisher.Publish(new SequenceSettingsChangedEvent(ProcessModel.SequenceSettingsDb));
        }

        public async Task HandleEvent(PartRemoved eventMessage)
        {
            // A PartRemoved event outside this state is ignored; in this state the watch is
            // stopped before returning to start.
            if (!ProcessModel.IsInState(this))
                return;
            PartPresentSensorEvent.Stop();
            await GoToStart();
        }
    }
}
