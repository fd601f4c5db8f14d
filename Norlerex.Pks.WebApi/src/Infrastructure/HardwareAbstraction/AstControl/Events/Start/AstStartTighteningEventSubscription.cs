/*
 * Detects the start of a screwdriving cycle by polling the controller's ready line and cycle
 * result on a background task, and publishes one AstScrewdrivingStartEvent. The loop records
 * whether a cycle result was already present at entry. A start is then reported either when that
 * earlier result clears, or when ready reads false while no result is set.
 * IsDetectedButNotYetPublished samples the ready line separately and blocks its caller. Start and
 * Stop share the token source and task fields as the other subscriptions do, and the simulated
 * version does nothing and reports false.
 */
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.LowLevel;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AstControl.Events.Start
{
    public class AstScrewdrivingStartEvent
    {
        public AstScrewdrivingStartEvent()
        {}
    }

    public class AstStartTighteningEventSubscription : IAstStartTighteningEventSubscription
    {
        private readonly IAstControl AstControl;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private CancellationTokenSource CancellationToken;
        private Task Task;

        public AstStartTighteningEventSubscription(IAstControl astControl, IAsyncEventPublisher asyncEventPublisher)
        {
            AstControl = astControl;
            AsyncEventPublisher = asyncEventPublisher;
        }

        public void StartMonitorTighteningHasStarted()
        {
            CancellationToken = new CancellationTokenSource();
            Task = Task.Factory.StartNew(async token => { await MonitorStateChange((CancellationToken)token); }, CancellationToken.Token);
        }

        private async Task MonitorStateChange(CancellationToken token)
        {
            // Snapshot taken at entry: if a result from the previous cycle is still set, its
            // disappearance later counts as the start signal on its own.
            var hasCycleResultByEntry = AstControl.GetCycleResult().HasValue;
			// First phase, entered only while ready reads false: it waits for ready to come up,
			// checking cancellation every 5 ms. Example: result null and ready false at entry, so
			// the loop spins until ready reads true and never publishes here.
			while (AstControl.IsReady() == false)
			{
				Thread.Sleep(5);
				token.ThrowIfCancellationRequested();
				if (hasCycleResultByEntry && AstControl.GetCycleResult().HasValue == false)
				{
					await AsyncEventPublisher.Publish(new AstScrewdrivingStartEvent());
					return;
				}
			}
			// Second phase, entered once ready has read true. Example: result true and ready true
			// at entry, so the first phase is skipped and this loop publishes as soon as the
			// result reads null, whatever ready shows.
			while (true)
			{

				token.ThrowIfCancellationRequested();
				var cycleResultIsSetToEmpty = AstControl.GetCycleResult().HasValue == false;
				if (AstControl.IsReady() == false && cycleResultIsSetToEmpty)
				{
					await AsyncEventPublisher.Publish(new AstScrewdrivingStartEvent());
					return;
				}

				if (hasCycleResultByEntry && cycleResultIsSetToEmpty)
				{
					await AsyncEventPublisher.Publish(new AstScrewdrivingStartEvent());
					return;
				}

				Thread.Sleep(5);
			}
		}

        /// <summary>
        /// Reads ready up to 50 times with 5 ms sleeps, about 250 ms plus read time, and returns
        /// true at the first false reading. It returns false only if ready stayed true on every
        /// sample, and the whole wait runs on the calling thread.
        /// </summary>
        public bool IsDetectedButNotYetPublished
        {
            get
            {
                for (int i = 0; i < 50; i++)
                {
                    if (AstControl.IsReady())
                    {
                        Thread.Sleep(5);
                        continue;
                    }
                    else
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same cancel, dispose and clear sequence as the finished subscription; exceptions from a
        /// repeated call are swallowed.
        /// </summary>
        public void StopMonitorTighteningHasStarted()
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

    public class SimulatedAstStartTighteningEventSubscription : IAstStartTighteningEventSubscription
    {
        public void StartMonitorTighteningHasStarted()
        {
            
        }

        public void StopMonitorTighteningHasStarted()
        {
           
        }

        public bool IsDetectedButNotYetPublished { get; } = false;
    }
}
