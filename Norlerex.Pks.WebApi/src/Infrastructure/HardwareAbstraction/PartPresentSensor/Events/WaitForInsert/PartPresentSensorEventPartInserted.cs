/*
 * Watches the part-present sensor on a background task and publishes one PartInserted message when
 * the sensor first reports a part after Start. Stop cancels the watch through a token source that
 * each Start replaces.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using System;
using System.Diagnostics.Contracts;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartPresentSensor.Events.WaitForInsert
{
    public class PartPresentSensorEventPartInserted : IPartPresentSensorEventPartInserted
    {
        private readonly IPartPresentSensorService PartPresentSensor;
        private readonly IAsyncEventPublisher AsyncEventPublisher;

        private CancellationTokenSource CancellationToken;
        private Task Task;

        public PartPresentSensorEventPartInserted(IPartPresentSensorService partPresentSensor, IAsyncEventPublisher asyncEventPublisher)
        {
            PartPresentSensor = partPresentSensor;
            AsyncEventPublisher = asyncEventPublisher;
        }

        public void Start()
        {
            CancellationToken = new CancellationTokenSource();
            // The token travels as the StartNew state argument and is cast back. The lambda's
            // single parameter selects that overload, so the token does not affect scheduling of
            // the task itself.
            Task = System.Threading.Tasks.Task.Factory.StartNew(async (token) => {
                await MonitorStateChange((CancellationToken)token);
            }, CancellationToken.Token);
        }

        private async Task MonitorStateChange(CancellationToken token)
        {
            // If a part is already present at Start, the message is published at once without
            // sleeping. Otherwise the sensor is checked after each sleep, so Stop takes effect
            // within one polling interval.
            while (PartPresentSensor.IsPartPresent() == false)
            {
                Thread.Sleep(PoolingTimes.WaitForPartSensor);
                token.ThrowIfCancellationRequested();
            }

            //After Part was inserted
            await AsyncEventPublisher.Publish(new PartInserted());
        }

        public void Stop()
        {
            try
            {
                // Calling Stop twice makes Cancel hit an already disposed source; the resulting
                // ObjectDisposedException is swallowed here.
                CancellationToken?.Cancel();
                CancellationToken?.Dispose();
            }
            catch (Exception)
            {
            }

            //Beenden wenn Task nicht sauber beendet wurde
            if (Task != null && Task.IsCanceled)
            {
                Task.Dispose();
                Task = null;
            }
        }
    }
}
