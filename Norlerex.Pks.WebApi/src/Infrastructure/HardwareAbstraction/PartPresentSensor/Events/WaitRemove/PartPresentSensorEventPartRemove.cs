/*
 * Mirror of the insert watcher: polls the part-present sensor on a background task while a part is
 * present, and publishes PartRemoved once the part is gone. Each Start creates a new token source;
 * Stop cancels and disposes it.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using System;
using System.Diagnostics.Contracts;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor.Events.WaitRemove
{
    public class PartPresentSensorEventPartRemove : IPartPresentSensorEventPartRemove
    {
        private readonly IPartPresentSensorService PartPresentSensor;
        private readonly IAsyncEventPublisher AsyncEventPublisher;

        private CancellationTokenSource CancellationToken;
        private Task Task;

        public PartPresentSensorEventPartRemove(IPartPresentSensorService partPresentSensor, IAsyncEventPublisher asyncEventPublisher)
        {
            PartPresentSensor = partPresentSensor;
            AsyncEventPublisher = asyncEventPublisher;
        }

        public void Start()
        {
            CancellationToken = new CancellationTokenSource();
            Task = System.Threading.Tasks.Task.Factory.StartNew(async (token) => {
                await MonitorStateChange((CancellationToken)token);
            }, CancellationToken.Token);
        }

        private async Task MonitorStateChange(CancellationToken token)
        {
            // Between reads the loop blocks its pool thread with Thread.Sleep for
            // PoolingTimes.WaitForPartSensor. A cancelled watch throws OperationCanceledException
            // inside the task and publishes nothing.
            while (PartPresentSensor.IsPartPresent() == true)
            {
                Thread.Sleep(PoolingTimes.WaitForPartSensor);
                token.ThrowIfCancellationRequested();
            }

            //After Part was removed
            await AsyncEventPublisher.Publish(new PartRemoved());
        }

        public void Stop()
        {
            try
            {
                CancellationToken?.Cancel();
                CancellationToken?.Dispose();
            }
            catch (Exception)
            {
            }

            //Beenden wenn Task nicht sauber beendet wurde
            if (Task != null && Task.IsCanceled)
            {
                // Only a task that reports IsCanceled is disposed and cleared; in every other
                // state the field keeps the last task.
                Task.Dispose();
                Task = null;
            }
        }
    }
}
