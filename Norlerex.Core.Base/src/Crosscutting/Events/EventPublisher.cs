/*
 * Delivers an event message synchronously to each consumer the subscription service returns for
 * the message's type, in list order. The subscriptions are copied with ToList before ForEach runs.
 * A consumer that throws ends delivery to the consumers after it.
 */
using System.Linq;
using Norlerex.Core.Base.Crosscutting.Logging;

namespace Norlerex.Core.Base.Crosscutting.Events
{
    public sealed class EventPublisher : IEventPublisher
    {
        private readonly ISubscriptionService EventSubscriptionService;


        public EventPublisher(ISubscriptionService eventSubscriptionService)
        {
            EventSubscriptionService = eventSubscriptionService;
        }

        public void Publish<T>(T eventMessage)
        {
            var subscriptions = EventSubscriptionService.GetSubscriptions<T>();
            subscriptions.ToList().ForEach(x =>
                                           {
                                               PublishToSingleConsumer(x, eventMessage);
                                           });
        }

        private static void PublishToSingleConsumer<T>(IEventConsumer<T> x, T eventMessage)
        {
            x.HandleEvent(eventMessage);
        }
    }
}
