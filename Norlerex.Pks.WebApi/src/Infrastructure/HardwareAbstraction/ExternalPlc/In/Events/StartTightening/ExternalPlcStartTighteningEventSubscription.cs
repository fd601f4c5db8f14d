/*
 * Polls the PLC ready input every 50 ms on a background task and publishes one
 * ExternalPlcStartEvent the first time it reads false. The loop then returns, so a new
 * StartMonitoring call is needed for the next start. IsDetectedButNotYetPublished tests the same
 * condition directly, so a caller can see the signal even when no loop is running.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.LowLevel;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.StartTightening
{
    public class ExternalPlcStartEvent
    {
        public ExternalPlcStartEvent()
        { }
    }

    /// <summary>
    /// Fired when external plc sets program start to low
    /// </summary>
    public class ExternalPlcStartTighteningEventSubscription : IExternalPlcStartTighteningEventSubscription
    {
        private readonly IExternalPlcInput Inputs;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private CancellationTokenSource CancellationToken;
        private Task Task;

        public ExternalPlcStartTighteningEventSubscription(IExternalPlcInput inputs, IAsyncEventPublisher asyncEventPublisher)
        {
            Inputs = inputs;
            AsyncEventPublisher = asyncEventPublisher;
        }

        public void StartMonitoring()
        {
            CancellationToken = new CancellationTokenSource();
            // The token is passed as both the state argument and the cancellation token; Stop only
            // reaches the loop started by the latest call.
            Task = Task.Factory.StartNew(async token => { await MonitorStateChange((CancellationToken)token); }, CancellationToken.Token);
        }

        private async Task MonitorStateChange(CancellationToken token)
        {
			while (true)
			{
				// Cancellation is checked before each read, so a cancelled loop ends before it can
				// publish.
				token.ThrowIfCancellationRequested();
				/*
				 *the programm input is signaled with low voltage
				 */
				if (Inputs.IsReady() == false)
				{
					await AsyncEventPublisher.Publish(new ExternalPlcStartEvent());
					return;
				}

				Thread.Sleep(50);
			}
		}
        /// <summary>
        /// A single read with no wait, unlike the controller-side property, which samples for up to
        /// 50 passes.
        /// </summary>
        public bool IsDetectedButNotYetPublished => Inputs.IsReady() == false;

        /// <summary>
        /// Exceptions from Cancel or Dispose on an already stopped source are swallowed, so Stop
        /// may be called more than once.
        /// </summary>
        public void StopMonitoring()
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
