/*
 * Counterpart of the start subscription: it polls the same PLC ready input every 50 ms on a
 * background task and reacts to the opposite level. When ready reads true, it reads the WasIo
 * input and publishes one ExternalPlcStopEvent carrying that level, then ends. The token source
 * and task fields are shared between StartMonitoring and StopMonitoring, in the same way as the
 * other subscriptions.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.LowLevel;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc.In.Events.StopTightening
{
    public class ExternalPlcStopEvent
    {
        /// <summary>
        /// Read-only, set once from the value sampled at the moment the event is created.
        /// </summary>
        public bool WasIo { get; }

        public ExternalPlcStopEvent(in bool wasIo)
        {
            WasIo = wasIo;
        }
    }

    /// <summary>
    /// Fired when external plc sets program start to high
    /// </summary>
    public class ExternalPlcStopTighteningEventSubscription : IExternalPlcStopTighteningEventSubscription
    {
        private readonly IExternalPlcInput Inputs;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        
        private CancellationTokenSource CancellationToken;
        private Task Task;

        public ExternalPlcStopTighteningEventSubscription(IExternalPlcInput inputs, IAsyncEventPublisher asyncEventPublisher)
        {
            Inputs = inputs;
            AsyncEventPublisher = asyncEventPublisher;
        }

        public void StartMonitoring()
        {
            CancellationToken = new CancellationTokenSource();
            Task = Task.Factory.StartNew(async token => { await MonitorStateChange((CancellationToken)token); }, CancellationToken.Token);
        }

        private async Task MonitorStateChange(CancellationToken token)
        {
            while (true)
            {
                // Checked before each read, so a cancelled loop never publishes.
                token.ThrowIfCancellationRequested();
                /*
				 *the programm input is signaled with low voltage
				 */ 
                if (Inputs.IsReady())
                {
                    // WasIo is sampled only after ready reads true, so the event carries that
                    // line's level at the moment the stop is detected, not its level earlier in
                    // the cycle.
                    var wasIo = Inputs.WasIo();
                    await AsyncEventPublisher.Publish(new ExternalPlcStopEvent(wasIo));
                    return;
                }

                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Cancel, then dispose, with exceptions from repeated calls swallowed; the task is dropped
        /// only when it reports cancelled.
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
