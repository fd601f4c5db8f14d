/*
 * Polls the toolbox on a background task until a nonzero tool number appears, then publishes
 * ToolBoxToolPickedUp with that number. Stop cancels the polling through the token source that
 * Start creates.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Toolbox.Events
{
    public class WaitForToolPickup : IWaitForToolPickup
    {
        private readonly IToolboxService ToolboxService;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        private CancellationTokenSource CancellationToken;
        private Task Task;

        public WaitForToolPickup(IToolboxService toolboxService, IAsyncEventPublisher asyncEventPublisher)
        {
            ToolboxService = toolboxService;
            AsyncEventPublisher = asyncEventPublisher;
        }
        
        public void Start()
        {
            CancellationToken = new CancellationTokenSource();
            
            Task = Task.Factory.StartNew(async (token) =>
            {
               await MonitorStateChange((CancellationToken)token);

            }, CancellationToken.Token);
        }
        
        private async Task MonitorStateChange(CancellationToken token)
        {
            var selectedToolNumber = ToolboxService.GetSelectedToolNumber();
            
            // Cancellation is checked only after each sleep, so Stop takes effect within one
            // polling interval, and the thrown exception ends the task without publishing.
            while (selectedToolNumber == 0)
            {
                selectedToolNumber = ToolboxService.GetSelectedToolNumber();
                Thread.Sleep(PoolingTimes.ToolboxWaitForPart);
                token.ThrowIfCancellationRequested();
            }

            await AsyncEventPublisher.Publish(new ToolBoxToolPickedUp(selectedToolNumber));
        }

        public void Stop()
        {
            try {
                CancellationToken?.Cancel();
                CancellationToken?.Dispose();
            } catch (Exception) {
            }

            // The task reference is cleared only when the task reports cancelled; otherwise it is
            // kept.
            if (Task != null && Task.IsCanceled) {
                Task.Dispose();
                Task = null;
            }

        }
    }
}
