/*
 * Watches the part-present sensor and ends the tightening as not OK when the part is removed. It
 * marks a part release, clears the ready LED, switches to ProcessingResult and publishes
 * AstScrewdrivingFinishedEvent with WasIo false. HandleEvent stops monitoring after one removal,
 * so another removal is seen only after ReStart.
 */
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor.Events.WaitRemove;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode
{
    public class MonitorPartReleaseByPartSensor : IAsyncEventConsumer<PartRemoved>
    {
        private readonly ProcessModel ProcessModel;
        private readonly IPartPresentSensorEventPartRemove PartRemove;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        public ILedsOnDevice LedsOnDevice { get; }

        public MonitorPartReleaseByPartSensor(ProcessModel processModel, IPartPresentSensorEventPartRemove partRemove,
            IAsyncEventPublisher asyncEventPublisher, ILedsOnDevice ledsOnDevice)
        {
            LedsOnDevice = ledsOnDevice;
            ProcessModel = processModel;
            PartRemove = partRemove;
            AsyncEventPublisher = asyncEventPublisher;
        }

        public virtual void ReStart()
        {
            // Stops first, so when the part sensor is not in use, ReStart leaves monitoring
            // switched off.
            PartRemove.Stop();
            if (!ProcessModel.ShouldUsePartSensor()) return;
            PartRemove.Start();
        }

        public async Task HandleEvent(PartRemoved eventMessage)
        {
            // A removal during UnlockPartIfNecessary is ignored, and monitoring keeps running.
            if (ProcessModel.IsInState(typeof(UnlockPartIfNecessary))) return;

            PartRemove.Stop();
            // InPosition.LeaveState reads this flag to decide whether to withdraw the tool enable.
            ProcessModel.IsPartReleaseRequested = true;
            LedsOnDevice.RemoveReady();
            await AsyncEventPublisher.Publish(new ChangeProcessState(typeof(ProcessingResult)));
            await AsyncEventPublisher.Publish(
                new AstScrewdrivingFinishedEvent() {WasIo = false});
        }
        
        public virtual void Stop() 
        {
            PartRemove.Stop();
        }
    }
}
