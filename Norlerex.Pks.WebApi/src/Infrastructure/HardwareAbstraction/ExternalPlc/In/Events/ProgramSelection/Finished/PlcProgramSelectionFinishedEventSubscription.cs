/*
 * Waits on a background task until the PLC's program-set input reads true, then reads the seven
 * program bits once and publishes PlcProgrammSet with that number. StartMonitor and StopMonitor
 * share the token source and task fields. ReStartMonitorWithThrottle blocks the calling thread for
 * PoolingTimes.PlcRestart before starting a new loop.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.LowLevel;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.ProgramSelection.Finished
{
	public class PlcFinishedProgramSelectionEventSubscription : IPlcFinishedProgramSelectionEventSubscription
    {
        private readonly IExternalPlcInput Input;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private CancellationTokenSource CancellationToken;
        private Task Task;

        public PlcFinishedProgramSelectionEventSubscription(IExternalPlcInput input, IAsyncEventPublisher eventPublisher)
        {
            Input = input;
            AsyncEventPublisher = eventPublisher;
        }

        public void StartMonitor()
        {
            CancellationToken = new CancellationTokenSource();
            // The token doubles as the state argument and as the StartNew cancellation token,
            // exactly as in the other subscriptions.
            Task = Task.Factory.StartNew(async token => { await MonitorStateChange((CancellationToken)token); }, CancellationToken.Token);
        }

        public void ReStartMonitorWithThrottle()
        {
            Thread.Sleep(PoolingTimes.PlcRestart);
            StartMonitor();
        }

        private async Task MonitorStateChange(CancellationToken token)
        {
			// Polls every 50 ms, and cancellation is checked after each sleep. If the line already
			// reads true at entry, the program is read and published immediately, without any
			// cancellation check.
			while (Input.IsSelectedProgramSet() == false)
			{
				Thread.Sleep(50);
				token.ThrowIfCancellationRequested();
			}
			// The program number is sampled a single time, after the set line went true; later
			// changes on the bit lines are not reported by this loop.
			var program = Input.SelectedProgramm();
			await AsyncEventPublisher.Publish(new PlcProgrammSet(program));
		}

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

	public class PlcProgrammSet
	{
		public int Program { get; }

		/// <summary>
		/// Holds the number decoded by SelectedProgramm, in the range 0 to 127.
		/// </summary>
		public PlcProgrammSet(in int program)
		{
			Program = program;
		}
	}
}
