/*
 * Counterpart of the press watcher: polls IPartUnLockRequestedByPinService every 600 ms while an
 * unlock request is active, and publishes PartUnlockingRequestedByPinGoesAway once the request
 * ends. If no request is active at Start, the message is published immediately.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using System;
using System.Diagnostics.Contracts;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PartUnlocking.Events.IsRemoved
{
    public class PartUnlockingRequestedByPinIsRemovedEvent : IPartUnlockingRequestedByPinIsRemovedEvent
    {
        private readonly IPartUnLockRequestedByPinService UnLockRequestedByPin;
        private readonly IAsyncEventPublisher AsyncEventPublisher;

        private CancellationTokenSource CancellationToken;
        private Task Task;

        public PartUnlockingRequestedByPinIsRemovedEvent(IPartUnLockRequestedByPinService unLockRequestedByPin, IAsyncEventPublisher asyncEventPublisher)
        {
            UnLockRequestedByPin = unLockRequestedByPin;
            AsyncEventPublisher = asyncEventPublisher;
        }

        public void Start()
        {
            // Each Start makes a fresh token source, so a watcher that was stopped earlier can be
            // started again.
            CancellationToken = new CancellationTokenSource();
            Task = System.Threading.Tasks.Task.Factory.StartNew(async (token) => {
                await MonitorStateChange((CancellationToken)token);
            }, CancellationToken.Token);
        }

        private async Task MonitorStateChange(CancellationToken token)
        {
            // Cancellation surfaces as OperationCanceledException from inside the async lambda and
            // ends the poll without publishing anything.
            while (UnLockRequestedByPin.IsUnlockRequested() == true)
            {
                Thread.Sleep(600);
                token.ThrowIfCancellationRequested();
            }

            await AsyncEventPublisher.Publish(new PartUnlockingRequestedByPinGoesAway());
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
                // Disposal and clearing happen only when the task reports cancelled; otherwise the
                // reference stays until the next Start overwrites it.
                Task.Dispose();
                Task = null;
            }
        }
    }
}
