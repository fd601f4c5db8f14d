/*
 * Watches the part-unlock pin while a process runs and turns a press into a part release.
 * StartingAstMode calls ReStart when a run starts and Stop when it is stopped. A press reaches
 * HandleEvent, which disarms the watcher and hands over to ReleasePart.
 */
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking.Events.IsPressed;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public class MonitorPartReleaseRequestByPin : IAsyncEventConsumer<PartUnlockingRequestedByPinPressed>
    {
        private readonly ProcessModel                                      ProcessModel;
        private readonly ReleasePart                                       ReleasePart;
        private readonly IPartUnlockingRequestedByPinIsPressedEvent UnlockedPressedEvent;

        public MonitorPartReleaseRequestByPin(ProcessModel processModel, ReleasePart releasePart,
                                              IPartUnlockingRequestedByPinIsPressedEvent unlockedPressedEvent)
        {
            ProcessModel             = processModel;
            this.ReleasePart         = releasePart;
            UnlockedPressedEvent = unlockedPressedEvent;
        }
        
        /// <summary>
        /// Stops the watcher before deciding, so a repeated call never leaves it started twice. It
        /// stays stopped when the sequence has part unlocking disabled.
        /// </summary>
        public virtual void ReStart()
        {
            UnlockedPressedEvent.Stop();
            if (!ProcessModel.Sequence.PartUnlockingBehaviour.IsEnabled) return;
            
            UnlockedPressedEvent.Start();
        }

        public async Task HandleEvent(PartUnlockingRequestedByPinPressed eventMessage)
        {
            // Disarms first so that one press leads to one release; ReStart must be called before
            // the pin is watched again.
            UnlockedPressedEvent.Stop();

            await ReleasePart.HandleEvent();
        }
        
        public virtual void Stop()
        {
            UnlockedPressedEvent.Stop();
        }
    }
}
