/*
 * Delivers an event message to every asynchronous consumer the subscription service returns for
 * the message's type. Consumers are awaited one after another in list order, so each handler
 * finishes before the next starts. An exception from one handler ends delivery to the rest.
 */
using System.Threading.Tasks;

namespace Norlerex.Core.Base.Crosscutting.Events.AsyncEvents
{
    public sealed class AsyncEventPublisher : IAsyncEventPublisher
    {
        private readonly IAsyncSubscriptionService EventSubscriptionService;


        public AsyncEventPublisher(IAsyncSubscriptionService eventSubscriptionService)
        {
            EventSubscriptionService = eventSubscriptionService;
        }

        public async Task Publish<T>(T eventMessage)
        {
            var subscriptions = EventSubscriptionService.GetAsyncSubscriptions<T>();
            foreach (var subscription in subscriptions)
            {
                await PublishToSingleConsumer(subscription, eventMessage);
            }
        }

        private static async Task PublishToSingleConsumer<T>(IAsyncEventConsumer<T> x, T eventMessage)
        {
            await x.HandleEvent(eventMessage);
        }
    }
}
