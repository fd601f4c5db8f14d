/*
 * Waits on a background task while the PLC's program-set input stays true, and publishes one
 * PlcProgrammRemoved once the input reads false. StartMonitor and StopMonitor share the token
 * source and task fields, in the same way as the program-selection-finished subscription. No
 * program number is carried, because the event marks only the loss of the selection.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.LowLevel;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.ProgramSelection.Removed
{
	public class PlcProgrammRemoved
	{ }

    public class PlcStartProgramSelectionEventSubscription : IPlcRemovedProgramSelectionEventSubscription
    {
        private readonly IExternalPlcInput Input;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private CancellationTokenSource CancellationToken;
        private Task Task;

        public PlcStartProgramSelectionEventSubscription(IExternalPlcInput input, IAsyncEventPublisher eventPublisher)
        {
            Input = input;
            AsyncEventPublisher = eventPublisher;
        }

        public void StartMonitor()
        {
            CancellationToken = new CancellationTokenSource();
            Task = Task.Factory.StartNew(async token => { await MonitorStateChange((CancellationToken)token); }, CancellationToken.Token);
        }

        private async Task MonitorStateChange(CancellationToken token)
        {
			// If the input already reads false at entry, the loop body never runs, so the event is
			// published at once and cancellation is not checked.
			while (Input.IsSelectedProgramSet())
			{
				Thread.Sleep(50);
				token.ThrowIfCancellationRequested();
			}

			await AsyncEventPublisher.Publish(new PlcProgrammRemoved());
		}

        /// <summary>
        /// Cancels and disposes the source, swallowing exceptions from repeated calls, and clears
        /// the task field only when it reports cancelled.
        /// </summary>
        public void StopMonitor()
        {
            try
            {
                CancellationToken?.Cancel();
                CancellationToken?.Dispose();
            }
            catch (Exception)
            {
            }
            if (Task != null && Task.IsCanceled)
            {
                Task.Dispose();
                Task = null;
            }
        }
	}
}
