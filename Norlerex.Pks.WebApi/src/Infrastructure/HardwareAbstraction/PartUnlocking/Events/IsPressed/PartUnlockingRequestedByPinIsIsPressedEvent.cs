/*
 * Polls IPartUnLockRequestedByPinService every 600 ms on a background task and publishes
 * PartUnlockingRequestedByPinPressed once, the first time an unlock request is seen after Start.
 * Stop cancels the poll, and Start must be called again to watch for the next press.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking.Events.IsPressed
{
    public class PartUnlockingRequestedByPinIsIsPressedEvent : IPartUnlockingRequestedByPinIsPressedEvent
    {
        private readonly IPartUnLockRequestedByPinService UnLockRequestedByPin;
        private readonly IAsyncEventPublisher AsyncEventPublisher;

        private CancellationTokenSource CancellationToken;
        private Task Task;

        public PartUnlockingRequestedByPinIsIsPressedEvent(IPartUnLockRequestedByPinService unLockRequestedByPin, IAsyncEventPublisher asyncEventPublisher)
        {
            UnLockRequestedByPin = unLockRequestedByPin;
            AsyncEventPublisher = asyncEventPublisher;
        }

        public void Start()
        {
            CancellationToken = new CancellationTokenSource();
            // Start overwrites both fields, so Stop reaches only the watch begun by the most
            // recent Start.
            Task = System.Threading.Tasks.Task.Factory.StartNew(async (token) => {
                await MonitorStateChange((CancellationToken)token);
            }, CancellationToken.Token);
        }

        private async Task MonitorStateChange(CancellationToken token)
        {
            // With the fixed 600 ms sleep, a request is seen about 600 ms after it begins at the
            // latest, and a Stop takes effect after the current sleep ends.
            while (UnLockRequestedByPin.IsUnlockRequested() == false)
            {
                Thread.Sleep(600);
                token.ThrowIfCancellationRequested();
            }

            //Pressed!
            await AsyncEventPublisher.Publish(new PartUnlockingRequestedByPinPressed());
        }

        public void Stop()
        {
            try
            {
                // Cancel runs before Dispose so the token held by the loop is already signalled;
                // exceptions from either call are ignored.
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
