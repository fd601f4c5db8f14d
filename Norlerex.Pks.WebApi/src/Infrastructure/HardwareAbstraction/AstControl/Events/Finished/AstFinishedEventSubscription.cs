/*
 * Polls the controller's cycle result on a background task and publishes one
 * AstScrewdrivingFinishedEvent as soon as a result appears, after which the loop ends.
 * StartMonitorTighteningFinishing creates a fresh token source and launches the poll loop, and
 * StopMonitorTightening cancels that source and drops the task reference. Both methods share the
 * token source and task fields, so Stop only reaches the loop started by the most recent Start
 * call. The simulated subscription implements the same interface with empty bodies, so it never
 * publishes anything.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.LowLevel;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Finished
{

    public class AstFinishedEventSubscription : IAstFinishedEventSubscription
    {
        private readonly IAstControl AstControl;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private CancellationTokenSource CancellationToken;
        private Task Task;

        public AstFinishedEventSubscription(IAstControl astControl, IAsyncEventPublisher asyncEventPublisher)
        {
            AstControl = astControl;
            AsyncEventPublisher = asyncEventPublisher;
        }

        public void StartMonitorTighteningFinishing()
        {
            CancellationToken = new CancellationTokenSource();
            // The token is passed twice: as the StartNew state object, which the lambda casts back
            // for the loop, and as the cancellation token, so a source cancelled before scheduling
            // keeps the loop from running at all.
            Task = Task.Factory.StartNew(async token => { await MonitorStateChange((CancellationToken)token); }, CancellationToken.Token);
        }

        private async Task MonitorStateChange(CancellationToken token)
        {
            while (true)
            {
                // Cancellation is checked once per 5 ms pass, before each read, so a Stop is
                // noticed within about one sleep interval and ends the loop by throwing.
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }
                // GetCycleResult yields true, false or null, and only null (no result line set
                // yet) keeps the loop going.
                var result = AstControl.GetCycleResult();
                if (result.HasValue)
                {
                    await AsyncEventPublisher.Publish(new AstScrewdrivingFinishedEvent() { WasIo = result });
                    return;
                }
                Thread.Sleep(5);
            }
        }

        public void StopMonitorTightening()
        {
            try
            {
                // Cancel and then Dispose; a second Stop calls Cancel on an already disposed
                // source, which throws ObjectDisposedException, and the empty catch absorbs it, so
                // Stop can be called repeatedly.
                CancellationToken?.Cancel();
                CancellationToken?.Dispose();
            }
            catch (Exception)
            {
            }
            // The task reference is cleared only when the task reports itself cancelled; otherwise
            // the field keeps pointing at it until the next Start overwrites it.
            if (Task != null && Task.IsCanceled)
            {
                Task.Dispose();
                Task = null;
            }
        }
    }

    public class AstScrewdrivingFinishedEvent
    {
        public AstScrewdrivingFinishedEvent()
        {
        }
        /// <summary>
        /// The monitor loop publishes only when the result has a value, so events from it carry
        /// true or false, never null.
        /// </summary>
        public bool? WasIo { get; set; }
    }

    public class SimulatedAstFinishedEventSubscription : IAstFinishedEventSubscription
    {
        public void StartMonitorTighteningFinishing()
        {

        }

        public void StopMonitorTightening()
        {

        }
    }
}
